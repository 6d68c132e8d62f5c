/*
 * Reads a semicolon-separated version table from a Resources text asset into a dictionary keyed by
 * bundle name plus build name. It then looks up the entry for a bundle URI on the running
 * platform. The singleton is created on first use of Instance. The dictionary is built on first
 * lookup and kept for the rest of the run. Only the Android and Windows player platforms can find
 * entries; every other platform gets the default value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundleControl.AssetBundleLoaders
{
    public class AssetBundleVersionController
    {
        private const string DATABASE_FILEPATH = "Data/asset_bundle_data";
        private const string ANDROID = "Android";
        private const string WINDOWS = "StandaloneWindows64";
        
        private static AssetBundleVersionController instance;
        public static AssetBundleVersionController Instance => instance ?? (instance = new AssetBundleVersionController());

        private IDictionary<string, AssetBundleVersionData> versionDataDict;
        private IDictionary<string, AssetBundleVersionData> VersionDataDict => versionDataDict ?? (versionDataDict = LoadVersionDataDict());

        private IDictionary<string, AssetBundleVersionData> LoadVersionDataDict()
        {
            var output = new Dictionary<string, AssetBundleVersionData>();
            
            var textAsset = Resources.Load<TextAsset>(DATABASE_FILEPATH);

            var firstLine = true;
            
            // Rows are split on the running platform's newline, so the asset's line endings have
            // to match it for rows to separate.
            foreach (var row in textAsset.text.Split(System.Environment.NewLine))
            {
                // A blank row stops reading altogether, so any rows after it are ignored.
                if (string.IsNullOrEmpty(row) || string.IsNullOrWhiteSpace(row))
                {
                    break;
                }

                // The first row is a header and carries no data.
                if (firstLine)
                {
                    firstLine = false;
                    continue;
                }
                
                // Columns are name;build;version;hash;crc, so each row needs at least five fields.
                // For example, name "fish" and build "Android" give the key "fishAndroid".
                var data = row.Split(';');

                // When a key repeats, the first row that was stored keeps its place.
                if(output.ContainsKey(data[0] + data[1]))
                {
                    continue;
                }

                var build = data[1];
                // A row whose version or CRC is not an unsigned integer is skipped and stores
                // nothing.
                if (!uint.TryParse(data[2], out var version))
                {
                    continue;
                }

                Hash128 hash = Hash128.Parse(data[3]);

                if (!uint.TryParse(data[4], out var crc))
                {
                    continue;
                }

                if(!output.ContainsKey(data[0] + data[1]))
                {
                    output[data[0] + data[1]] = new AssetBundleVersionData{ Name = data[0], Build = build, Version = version, Hash = hash, CRC = crc};
                }
            }
            
            return output;
        }

        public AssetBundleVersionData GetVersionDataOrDefault(string assetBundleUri)
        {
            // Directory and extension are dropped, so ".../Android/fish.bundle" gives "fish",
            // which is then joined with the platform build name.
            var name = Path.GetFileNameWithoutExtension(assetBundleUri);
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!VersionDataDict.ContainsKey(name + ANDROID))
                {
                    // The default struct has a null Name, which callers test to detect a missing
                    // entry.
                    return default;
                }

                return VersionDataDict[name + ANDROID];
            }
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (!VersionDataDict.ContainsKey(name + WINDOWS))
                {
                    return default;
                }

                return VersionDataDict[name + WINDOWS];
            }

            return default;
        }
    }

    public struct AssetBundleVersionData
    {
        public string Name { get; set; }
        public string Build { get; set; }
        public uint Version { get; set; }
        public Hash128 Hash { get; set; }
        public uint CRC { get; set; }
    }
}
