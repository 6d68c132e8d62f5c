using System.Net;

namespace AssetBundleControl.AssetBundlePathChecker
{
    public partial class ServerAssetBundlePathChecker
    {
        /// <summary>
        /// Blocking HEAD request to the bundle address: true on a success status, false on an
        /// error status or when the server cannot be reached.
        /// </summary>
        public bool Check()
        {
            WebResponse resp = null;

            try
            {
                WebRequest req = WebRequest.Create(assetBundleUri);
                req.Method = "HEAD";
                resp = req.GetResponse();
                return true;
            }
            catch (WebException)
            {
                return false;
            }
            finally
            {
                resp?.Close();
            }
        }
    }
}
