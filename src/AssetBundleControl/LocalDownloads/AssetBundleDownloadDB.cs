/*
 * Builds full download URLs for a configured list of relative bundle paths. Each URL is the server
 * URL, then a platform folder, then the relative path, with the signature appended as the query
 * string when one is set. Only the Android and Windows player platforms are handled; any other
 * platform, the editor included, logs an error and gets an empty list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace AssetBundleControl.LocalDownloads
{
    [CreateAssetMenu(fileName = "New Downloads DB", menuName = "ScriptableObjects/Downloads/DB")]
    public class AssetBundleDownloadDB : BaseUrlDownloadDB
    {
        private const string ANDROID = "Android";
        private const string WINDOWS = "StandaloneWindows64";

        [SerializeField] private string serverUrl = "http://build-server.example:8001/";
        [SerializeField, TextArea(1, 10)] private string signature = string.Empty;

        [SerializeField]
        private List<string> relativeUrlsToDownload = new List<string>();

        public override List<string> UrlsToDownload()
        {
            Uri completeServerUri = new Uri(serverUrl);
            if (Application.platform == RuntimePlatform.Android)
                completeServerUri = new Uri(completeServerUri, ANDROID);
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
                completeServerUri = new Uri(completeServerUri, WINDOWS);
            else
            {
                Debug.LogError("AssetBundleDownloadDB -- Plataforma no soportada");
                return new List<string>();
            }

            List<string> urlsToDownload = new List<string>();
            foreach (var relativeUrl in relativeUrlsToDownload)
            {
                // Uri resolution replaces the last path segment of serverUrl unless it ends in
                // '/'. With the default server URL and a relative path "level1", the result ends
                // in "/Android/level1", or "/Android/level1?" plus the signature when one is set.
                string urlToDownload = completeServerUri.ToString() + "/" + relativeUrl;
                if (!string.IsNullOrEmpty(signature))
                {
                    urlToDownload += "?" + signature;
                }

                urlsToDownload.Add(urlToDownload);
            }
            return urlsToDownload;
        }
    }
}
