/*
 * Download database that joins the URL lists of the databases it references, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundleControl.LocalDownloads
{
    /// <summary>
    /// Asset Downloads database that merges the urls of several other download databases.
    /// </summary>
    [CreateAssetMenu(fileName = "New Merged Downloads DB", menuName = "ScriptableObjects/Downloads/Merged DB")]
    public class MergedDownloadDB : BaseUrlDownloadDB
    {
        [SerializeField] 
        private List<BaseUrlDownloadDB> urlDBs = new List<BaseUrlDownloadDB>();

        /// <summary>
        /// Duplicates are kept. A null entry in urlDBs throws a NullReferenceException. Nested
        /// merged databases expand recursively.
        /// </summary>
        public override List<string> UrlsToDownload()
        {
            List<string> urlsToDownload = new List<string>();
            foreach (var urlDB in urlDBs)
            {
                urlsToDownload.AddRange(urlDB.UrlsToDownload());
            }

            return urlsToDownload;
        }
    }
}
