/*
 * Asks the persistent AssetDownloadManager whether level assets differ, downloads them and then
 * loads the map scene. Start acts on an answer the manager already has or subscribes and waits for
 * one; no differences start the download at once, while differences first pass a network check
 * that may show a warning panel instead. StartDownload subscribes to progress and result events,
 * starts the download and cycles background textures; Update eases the slider toward reported
 * progress, and success switches scene.
 */
using AssetBundleControl.LocalDownloads;
using Assets.Scripts.Utils;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UIElements.LoadingScreen
{
    public class LoadingScreenPanel : MonoBehaviour
    {
        [SerializeField]
        private string mapSceneName;

        [SerializeField]
        private GameObject progressPanel;
        [SerializeField]
        private GameObject warnPanel;

        [SerializeField]
        private TextMeshProUGUI workingText;
        [SerializeField]
        private Slider slider;
        /// <summary>
        /// Latest reported progress; Update moves the slider toward it.
        /// </summary>
        private float sliderTargetValue;

        [SerializeField]
        private RawImage loadingScreen;
        [SerializeField]
        private List<Texture2D> loadingTextures;

        private void Update()
        {
            // Closes 4 times the frame time of the remaining gap each frame, e.g. at 60 fps from 0
            // toward 1 the slider moves about 0.067.
            slider.value = Mathf.Lerp(slider.value, sliderTargetValue, 4f * Time.deltaTime);
        }

        private void Start()
        {

            var assetDownloadManager = AssetDownloadManager.Instance;

            if (assetDownloadManager == null)
            {
                Debug.LogError("Not found an instance of AssetDownloadManager");
                return;
            }

            // A null answer means the manager has not compared yet, so the panel waits for its
            // event.
            if (assetDownloadManager.DifferencesExist != null)
            {
                if (assetDownloadManager.DifferencesExist == false)
                {
                    DisableWarnAndDownload();
                }
                else
                {
                    CheckConnectivityAndStartDownload();
                }
            }
            else
            {
                assetDownloadManager.OnDifferencesExist += OnDifferencesExist;
            }
        }

        /// <summary>
        /// The persistent AssetDownloadManager outlives this screen, so its handlers are removed
        /// with it: a later check or download must not reach a destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            var assetDownloadManager = AssetDownloadManager.Instance;
            if (assetDownloadManager == null)
            {
                return;
            }

            assetDownloadManager.OnDifferencesExist -= OnDifferencesExist;
            assetDownloadManager.OnProgressReport -= OnProgressReport;
            assetDownloadManager.OnDownloadResult -= OnDownloadResult;
        }

        private void OnDifferencesExist(object sender, bool result)
        {
            if (result == false)
            {
                DisableWarnAndDownload();
            }
            else
            {
                CheckConnectivityAndStartDownload();
            }
        }

        private void CheckConnectivityAndStartDownload()
        {
            // Warns only on Android when not on a local area network connection; other platforms
            // always go straight to the download.
            bool shouldWarn = Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork && Application.platform == RuntimePlatform.Android;
            if (shouldWarn)
            {
                warnPanel.SetActive(true);
                progressPanel.SetActive(false);
            }
            else
            {
                DisableWarnAndDownload();
            }
        }

        public void DisableWarnAndDownload()
        {
            warnPanel.SetActive(false);
            progressPanel.SetActive(true);
            StartDownload();
        }

        public void StartDownload()
        {
            var assetDownloadManager = AssetDownloadManager.Instance;

            if (assetDownloadManager == null)
            {
                Debug.LogError("Not found an instance of AssetDownloadManager");
                return;
            }

            workingText.SetText("Loading...");
            slider.minValue = 0.0f;
            slider.maxValue = 1.0f;
            slider.value = 0.0f;

            // Handlers are added only once a download is requested, and OnDestroy removes them.
            assetDownloadManager.OnProgressReport += OnProgressReport;
            assetDownloadManager.OnDownloadResult += OnDownloadResult;

            assetDownloadManager.StartDownload();
            StartCoroutine(ChangeTextureRoutine());
        }

        private void OnProgressReport(object sender, float value)
        {
            sliderTargetValue = value;
            // Text reads downloading only while progress lies strictly between 0 and 1; at either
            // end it reads loading.
            if (value > 0.0f && value < 1.0f)
            {
                workingText.SetText("Downloading levels...");
            }
            else
            {
                workingText.SetText("Loading...");
            }
        }

        private void OnDownloadResult(object sender, bool result)
        {
            // On failure the screen stays with this message and no retry starts here.
            if (result == false)
            {
                workingText.SetText("Could not establish connection. Try again later.");
            }
            else
            {
                SceneManager.LoadScene(mapSceneName);
            }
        }

        private IEnumerator ChangeTextureRoutine()
        {
            // Needs at least one texture and a target image; otherwise the cycle ends at once
            // while the download goes on.
            if (loadingTextures.Count == 0 || loadingScreen == null)
            {
                Debug.LogError("Textures or target material not set!");
                yield break;
            }

            while (true)
            {
                foreach (var texture in loadingTextures)
                {
                    // Fades out over 2 s and swaps the texture only once fully transparent.
                    loadingScreen.Alpha(2f, 1.0f, 0.0f).setOnComplete(() =>
                    {
                        loadingScreen.texture = texture;
                    });
                    // The 2 s delay starts the fade in as the fade out ends, leaving the new
                    // texture fully shown for about 3 s of each 7 s step.
                    loadingScreen.Alpha(2f, 0.0f, 1.0f).setDelay(2f);

                    // Loops over the list endlessly until the panel is destroyed, which stops its
                    // coroutines.
                    yield return new WaitForSeconds(7);
                }
            }
        }
    }
}
