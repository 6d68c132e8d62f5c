// Stand-in for Unity's upload and download handlers (UnityEngine.Networking), written for this
// project from the game's callers; not Unity's code.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        private byte[] received;

        public virtual string text => received == null ? null : Encoding.UTF8.GetString(received);

        /// <summary>Worker thread: the whole body, and whether the request succeeded.</summary>
        internal virtual void Receive(byte[] body, bool success)
        {
            received = body;
        }

        /// <summary>Main thread, right before the request reports done.</summary>
        internal virtual void Complete(bool success, UnityWebRequest request)
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Writes the body of a successful response to its path; a failed request leaves no file.</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        internal override void Receive(byte[] body, bool success)
        {
            if (success)
            {
                File.WriteAllBytes(path, body);
            }
        }

        public override string text => null;
    }

    /// <summary>Turns a successful response body (the stand-in bundle format) into an AssetBundle.</summary>
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private AssetBundle assetBundle;

        internal override void Complete(bool success, UnityWebRequest request)
        {
            if (success)
            {
                var path = new Uri(request.url).AbsolutePath;
                assetBundle = AssetBundle.FromText(text, Path.GetFileName(path));
            }
        }

        /// <summary>Null when the request failed or the body is not a bundle.</summary>
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
        }
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerAssetBundle() };
        }

        /// <summary>The stand-in keeps no versioned cache: hash and crc are accepted and not checked.</summary>
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
        {
            return GetAssetBundle(uri);
        }
    }
}
