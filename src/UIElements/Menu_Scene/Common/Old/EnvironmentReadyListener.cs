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

        private EventHandler onLoadedHandler;

        private void Start()
        {
            Debug.Log(gameObject.name);
            if (EnvironmentAssetsManager.Instance.IsLoaded)
            {
                LaunchEvents();
                return;
            }

            // The handler is kept so that OnDestroy can remove it from the manager, which
            // outlives this object.
            onLoadedHandler = (object e, EventArgs args) =>
            {
                LaunchEvents();
            };
            EnvironmentAssetsManager.Instance.OnLoaded += onLoadedHandler;
        }

        private void OnDestroy()
        {
            if (EnvironmentAssetsManager.Instance != null)
            {
                EnvironmentAssetsManager.Instance.OnLoaded -= onLoadedHandler;
            }
        }

        private void LaunchEvents()
        {
            onEnvironmentReadyEvents?.Invoke();
        }
    }
}
