using AssetBundleControl.Old;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UIElements.Menu_Scene.Common.Old
{
    [Obsolete("Use FrameAssetManager", true)]
    public class EnvironmentReadyListener : MonoBehaviour
    {
        [Serializable]
        public class OnEnvironmentReady : UnityEvent { }

        [Header("Actions")]
        [SerializeField]
        private OnEnvironmentReady onEnvironmentReadyEvents;

        private void Start()
        {
            Debug.Log(gameObject.name);
            if (EnvironmentAssetsManager.Instance.IsLoaded)
            {
                LaunchEvents();
                return;
            }

            // The handler is never removed and stays on the manager after this object is
            // destroyed.
            EnvironmentAssetsManager.Instance.OnLoaded += (object e, EventArgs args) =>
            {
                LaunchEvents();
            };
        }

        private void LaunchEvents()
        {
            onEnvironmentReadyEvents?.Invoke();
        }
    }
}
