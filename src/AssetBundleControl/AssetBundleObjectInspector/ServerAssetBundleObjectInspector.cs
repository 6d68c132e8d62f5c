using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using AssetBundleControl.AssetBundlePathBuilder;

namespace AssetBundleControl.AssetBundleObjectInspector
{
    public class ServerAssetBundleObjectInspector : BaseAssetBundleObjectInspector
    {
        public ServerAssetBundleObjectInspector(string assetBundlePath) : base(assetBundlePath)
        {
        }

        /// <summary>
        /// Blocking HTTP request: the calling thread waits for the whole manifest, and an error
        /// status throws a WebException. Lines end at "\n" or "\r\n", as File.ReadAllLines reads
        /// them.
        /// </summary>
        protected override string[] ReadLines(string manifestUri)
        {
            WebResponse? resp = null;
            Stream? stream = null;
            StreamReader? streamReader = null;

            try
            {
                WebRequest req = WebRequest.Create(manifestUri);
                resp = req.GetResponse();
                stream = resp.GetResponseStream();
                streamReader = new StreamReader(stream);

                var fileText = streamReader.ReadToEnd();

                return fileText.Replace("\r\n", "\n").Split("\n");
            }
            finally
            {
                // Closes in reverse order of opening, on success and on exception alike.
                streamReader?.Close();
                stream?.Close();
                resp?.Close();
            }
        }
    }
}
