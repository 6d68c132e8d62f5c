/*
 * Base for ScriptableObject sources of the URLs to download.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleControl.LocalDownloads
{
    public abstract class BaseUrlDownloadDB : ScriptableObject
    {
        public abstract List<string> UrlsToDownload();
    }
}
