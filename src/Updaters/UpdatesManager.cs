using AssetBundleControl.LocalDownloads;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Updaters
{
    /// <summary>
    /// Survives scene loads and reports the updates the game knows of: the level bundles that
    /// AssetDownloadManager finds newer on the server, at boot and again every checkUpdatesSeconds
    /// while the game runs. LaunchUpdate opens the loading scene, which downloads them and returns
    /// to the map.
    /// </summary>
    public class UpdatesManager : MonoBehaviour
    {
        [SerializeField]
        private string loadingSceneName;

        [SerializeField]
        private float checkUpdatesSeconds = 30f;

        public static UpdatesManager Instance { get; private set; }

        /// <summary>
        /// Raised with the new value whenever AssetDownloadManager reports a change.
        /// </summary>
        public event EventHandler<bool> UpdatesFound;

        /// <summary>
        /// False while the check is still running.
        /// </summary>
        public bool HasUpdates => AssetDownloadManager.Instance != null && AssetDownloadManager.Instance.DifferencesExist == true;

        /// <summary>
        /// The first instance persists across scenes; later ones are disabled, not destroyed.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
            else
            {
                enabled = false;
            }
        }

        private void Start()
        {
            var assetDownloadManager = AssetDownloadManager.Instance;

            if (assetDownloadManager == null)
            {
                Debug.LogError("Not found an instance of AssetDownloadManager");
                return;
            }

            assetDownloadManager.OnDifferencesExist += (_, value) => UpdatesFound?.Invoke(this, value);
            // A successful download leaves nothing newer on the server.
            assetDownloadManager.OnDownloadResult += (_, result) =>
            {
                if (result)
                {
                    assetDownloadManager.DifferencesExist = false;
                }
            };
            StartCoroutine(CheckForUpdatesRoutine(assetDownloadManager));
        }

        /// <summary>
        /// Runs AssetDownloadManager's check again every checkUpdatesSeconds, but only once the
        /// last check or download left nothing to update and while no download is running.
        /// </summary>
        private IEnumerator CheckForUpdatesRoutine(AssetDownloadManager assetDownloadManager)
        {
            while (true)
            {
                yield return new WaitForSeconds(checkUpdatesSeconds);
                if (assetDownloadManager.DifferencesExist == false && !assetDownloadManager.IsDownloading)
                {
                    yield return StartCoroutine(assetDownloadManager.CheckForDifferences());
                }
            }
        }

        public void LaunchUpdate()
        {
            SceneManager.LoadScene(loadingSceneName);
        }
    }
}
