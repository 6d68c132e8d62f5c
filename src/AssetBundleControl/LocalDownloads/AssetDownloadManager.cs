/*
 * Keeps local copies of remote asset bundles under persistent data, mirroring each URL's path. On
 * Start it walks the database's URLs and stops at the first file that is missing or older than the
 * server's Last-Modified header. The answer is published through DifferencesExist. StartDownload
 * runs one sequential pass over all URLs, downloading missing or outdated files with retries,
 * reporting progress after each URL and then a single success flag. One instance survives scene
 * loads.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl.LocalDownloads
{
    public class AssetDownloadManager : MonoBehaviour
    {
        /// <summary>
        /// The URL list is asked for anew on every check and download pass.
        /// </summary>
        [SerializeField] 
        private BaseUrlDownloadDB downloadsDB;

        /// <summary>
        /// With 0, DownloadFromServer never tries, and that URL is added to neither bag, so the
        /// pass reports failure.
        /// </summary>
        [SerializeField]
        [Range(0, 10)]
        private int maxDownloadAttempts = 5;
        
        [SerializeField] private bool debug;
        
        /// <summary>
        /// Up-to-date files add their URL, while downloaded files add their local path. Only the
        /// count is read.
        /// </summary>
        [SerializeField]
        private ConcurrentBag<string> successUrls = new ConcurrentBag<string>();
        
        /// <summary>
        /// Collects URLs whose every attempt failed. It is not cleared between passes.
        /// </summary>
        [SerializeField]
        private ConcurrentBag<string> failedUrls = new ConcurrentBag<string>();
        
        public static AssetDownloadManager Instance { get; private set; }

        /// <summary>
        /// Divisor for progress reports, reset at the start of each pass.
        /// </summary>
        private int numberOfDownloads;
        private int completedDownloads;

        public event EventHandler<bool> OnDifferencesExist;

        public event EventHandler<float> OnProgressReport;

        public event EventHandler<bool> OnDownloadResult;

        /// <summary>
        /// Stays null until the first check finishes.
        /// </summary>
        private bool? differencesExists = null;
        public bool? DifferencesExist {
            get => differencesExists;
            set
            {
                // Setting the current value again raises no event, so a repeated check with the
                // same outcome stays silent.
                if (differencesExists == value)
                {
                    return;
                }

                differencesExists = value;
                if (value != null)
                {
                    OnDifferencesExist?.Invoke(this, (bool)value);
                }
            }
        }

        public bool IsDownloading { get; private set; }

        private void Awake()
        {
            // A duplicate disables itself before Start, so it never runs a check.
            if (Instance != null)
            {
                Debug.LogWarning($"{name} - There is already an instance of {nameof(AssetDownloadManager)}");
                this.enabled = false;
                return;
            }

            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        private void Start()
        {
            StartCoroutine(CheckForDifferences());
        }

        private static string GetLocalFilepath(string url)
        {
            var uri = new System.Uri(url);
            var path = System.Uri.UnescapeDataString(uri.AbsolutePath);
            // The leading slash is removed so that Path.Combine does not treat the path as rooted
            // and drop persistentDataPath.
            var relativePath = path[1..];
            var persistentDataDirectory =
                Directory.GetParent(Path.Combine(Application.persistentDataPath, relativePath).TrimEnd('/').TrimEnd('/')).FullName;

            // Creates the directory even during a check. This is a no-op when it already exists.
            Directory.CreateDirectory(persistentDataDirectory);
            
            return Path.Combine(persistentDataDirectory, Path.GetFileName(uri.LocalPath));
        }

        public IEnumerator CheckForDifferences()
        {
            var urlsToDownload = downloadsDB.UrlsToDownload();
            numberOfDownloads = urlsToDownload.Count;
            var differencesExist = false;
            foreach (var url in urlsToDownload)
            {
                var localFilePath = GetLocalFilepath(url);
                if (!File.Exists(localFilePath))
                {
                    differencesExist = true;
                    break;
                }

                // A new checker per URL, because IsNewer is state held on the checker.
                var serverBundleChecker = new ServerBundleChecker();
                yield return StartCoroutine(serverBundleChecker.IsServerBundleNewer(url, localFilePath));
                if (serverBundleChecker.IsNewer)
                {
                    differencesExist = true;
                    break;
                }
            }

            if (debug) Debug.Log($"Differences exist?: {differencesExist}");
            // Assigned after the loop, so at most one event is raised per check.
            DifferencesExist = differencesExist;
        }

        public void StartDownload()
        {
            // Prevents two passes from running together.
            if (!IsDownloading)
            {
                IsDownloading = true;
                StartCoroutine(DownloadAssetBundles());
            }
        }

        private IEnumerator DownloadAssetBundles()
        {
            var urlsToDownload = downloadsDB.UrlsToDownload();

            numberOfDownloads = urlsToDownload.Count;
            completedDownloads = 0;
            // Only successes are reset here; failedUrls keeps entries from earlier passes.
            successUrls.Clear();
            foreach (var url in urlsToDownload)
            {
                yield return StartCoroutine(CheckAndDownloadAssetBundle(url));
            }

            // True only if every URL added one entry, either as already up to date or as
            // downloaded.
            if (successUrls.Count == numberOfDownloads)
            {
                OnDownloadResult?.Invoke(this, true);
            }
            else
            {
                OnDownloadResult?.Invoke(this, false);
            }

            // Cleared after the result event, so a handler that calls StartDownload is ignored.
            IsDownloading = false;
        }

        private IEnumerator CheckAndDownloadAssetBundle(string url)
        {
            var localFilePath = GetLocalFilepath(url);
            
            if (!File.Exists(localFilePath))
            {
                yield return StartCoroutine(DownloadFromServer(url, localFilePath));
            }
            else
            {
                var serverBundleChecker = new ServerBundleChecker();
            
                yield return StartCoroutine(serverBundleChecker.IsServerBundleNewer(url, localFilePath));
                if (serverBundleChecker.IsNewer)
                {
                    yield return StartCoroutine(DownloadFromServer(url, localFilePath));
                }
                else
                {
                    // A local file no older than the server copy counts as a success without
                    // downloading.
                    successUrls.Add(url);
                }
            }

            // Progress counts every URL, whether it succeeded or failed. For example, 3 of 4
            // reports 0.75.
            completedDownloads++;

            if (debug) Debug.Log($"Downloaded packages: {completedDownloads}");

            OnProgressReport?.Invoke(this, (float)completedDownloads / numberOfDownloads);
        }

        /// <summary>
        /// Tries up to maxDownloadAttempts times, waiting 2 s after every failure.
        /// DownloadHandlerFile writes straight to localFilePath, so the file is deleted when every
        /// attempt failed: a partial file or an error body would otherwise pass as up to date.
        /// </summary>
        private IEnumerator DownloadFromServer(string url, string localFilePath)
        {
            var attempts = 0;
            var downloadSuccessful = false;
            while (attempts < maxDownloadAttempts && !downloadSuccessful)
            {
                // A new request is built on every attempt, because a UnityWebRequest can be sent
                // only once.
                var uwr = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET)
                {
                    downloadHandler = new DownloadHandlerFile(localFilePath),
                    useHttpContinue = true
                };

                using (uwr)
                {
                    yield return uwr.SendWebRequest();

                    if (uwr.result != UnityWebRequest.Result.Success)
                    {
                        // The logged attempt number is zero-based, because it is logged before the
                        // increment.
                        Debug.LogError($"Failed to download asset bundle '{url}': {uwr.error}. Attempt: {attempts}");
                        
                        if(++attempts == maxDownloadAttempts)
                        {
                            Debug.LogError($"Failed to download asset bundle '{url}'. Max attempts reached");
                            failedUrls.Add(url);
                            File.Delete(localFilePath);
                        }
                        
                        yield return new WaitForSeconds(2);
                    }
                    else
                    {
                        downloadSuccessful = true;
                        // Adds the local path rather than the URL; only the bag's size matters.
                        successUrls.Add(localFilePath);
                        if(debug) Debug.Log($"Download: {url}");
                    }
                }
            }
        }

        /// <summary>
        /// Decides through a HEAD request whether the server copy is newer than the local file.
        /// </summary>
        private class ServerBundleChecker
        {
            public IEnumerator IsServerBundleNewer(string url, string localFilePath)
            {
                using (var uwr = UnityWebRequest.Head(url))
                {
                    yield return uwr.SendWebRequest();
                    // Any result other than a connection error, HTTP errors included, goes on to
                    // read the Last-Modified header.
                    if (uwr.result != UnityWebRequest.Result.ConnectionError)
                    {
                        var serverLastModified = uwr.GetResponseHeader("Last-Modified");

                        if (!string.IsNullOrEmpty(serverLastModified))
                        {
                            // DateTime.Parse turns a "GMT" header into local time, which is the
                            // same basis as GetLastWriteTime. A file written by a download carries
                            // its download time, so it only counts as older after the server
                            // changes it.
                            DateTime serverDateTime = DateTime.Parse(serverLastModified);
                            DateTime localDateTime = File.GetLastWriteTime(localFilePath);
                            IsNewer = serverDateTime > localDateTime;
                        }
                        else
                        {
                            // With no Last-Modified header, freshness cannot be judged, so a
                            // download is forced.
                            IsNewer = true;
                        }
                    
                    }
                    else
                    {
                        IsNewer = true;
                    }
                }
            }

            /// <summary>
            /// Defaults to true, so a checker whose coroutine never ran reports the server copy as
            /// newer.
            /// </summary>
            public bool IsNewer { get; private set; } = true;
        }
    }
}
