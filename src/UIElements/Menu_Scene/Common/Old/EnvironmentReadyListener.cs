/*
 * Fires a set of UnityEvents configured in the inspector once the environment asset manager
 * reports its assets loaded, either at once in Start or later from the manager's OnLoaded event.
 * The type is marked obsolete as an error, so any code that references it fails to build.
 */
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
            // If loading has already finished, OnLoaded will not be raised for this object, so the
            // actions run now and no handler is registered.
            if (EnvironmentAssetsManager.Instance.IsLoaded)
            {
                LaunchEvents();
                return;
            }

            EnvironmentAssetsManager.Instance.OnLoaded += OnEnvironmentLoaded;
        }

        /// <summary>
        /// The manager outlives this object, so the handler is removed here.
        /// </summary>
        private void OnDestroy()
        {
            if (EnvironmentAssetsManager.Instance != null)
            {
                EnvironmentAssetsManager.Instance.OnLoaded -= OnEnvironmentLoaded;
            }
        }

        private void OnEnvironmentLoaded(object sender, EventArgs args)
        {
            LaunchEvents();
        }

        private void LaunchEvents()
        {
            onEnvironmentReadyEvents?.Invoke();
        }
    }
}
