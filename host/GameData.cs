using System.Collections.Generic;
using System.Linq;
using AssetBundleControl;
using AssetBundleControl.LocalDownloads;
using Assets.Scripts.LevelManagement.DistanceCounters;
using Environment.ImageSources;
using LevelManagement;
using LevelManagement.DistanceCounters;
using LevelManagement.LevelStory;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The designer's data assets, made in code: the levels and their frame sources, the download,
    /// distance and story databases. Create() makes a fresh set (once per start or test).
    /// </summary>
    public static class GameData
    {
        /// <summary>Folder of the server (and of the persistent path) that holds the platform folders.</summary>
        public const string AssetsFolder = "AssetsJuego/";

        /// <summary>Folder of the level bundles in a platform folder: levels/&lt;level&gt;_&lt;layer&gt; and its .manifest.</summary>
        public const string LevelsFolder = "levels/";

        /// <summary>The three layer bundles of each level.</summary>
        public static readonly string[] Layers = { "background", "alpha", "physics" };

        /// <summary>
        /// Each entry's position is its level: Create numbers levels i + 1 and reads Info[i] for
        /// level i, so reordering entries renumbers the levels. meters is the distance added per
        /// frame; at 0.5, 30 frames add 15.
        /// </summary>
        private static readonly (string bundle, string name, string category, string location, string description, float meters)[] Info =
        {
            ("level1", "Harbour Road", "Coast", "The old harbour",
                "A flat run along the harbour wall, past the fish market and the lighthouse.", 0.5f),
            ("level2", "Pine Ridge", "Mountain", "The northern ridge",
                "A climb through the pine woods up to the ridge, where the wind never stops.", 0.4f),
        };

        public static List<Level> Levels { get; private set; }
        public static BaseUrlDownloadDB DownloadDB { get; private set; }
        public static ContantIncrementDBDistanceCalculator DistanceDB { get; private set; }
        public static LevelStoryDataDB StoryDB { get; private set; }

        public static void Create()
        {
            // Built first because the distance and story databases must hold these same Level
            // objects, matched by position to Info.
            Levels = Info.Select((info, i) => MakeLevel(i + 1, info.bundle, info.name)).ToList();

            // One download database per level, each with six files (three layers, each with its
            // manifest). For level1 that includes levels/level1_alpha and
            // levels/level1_alpha.manifest under the server's AssetsJuego/ folder.
            DownloadDB = SceneKit.Asset<MergedDownloadDB>(("urlDBs", Info.Select(info => (BaseUrlDownloadDB)SceneKit.Asset<AssetBundleDownloadDB>(
                ("serverUrl", HostOptions.Server + AssetsFolder),
                ("relativeUrlsToDownload", Layers.SelectMany(layer => new[] { $"{LevelsFolder}{info.bundle}_{layer}", $"{LevelsFolder}{info.bundle}_{layer}.manifest" }).ToList()))).ToList()));
            DownloadDB.name = "Level Downloads DB";

            DistanceDB = SceneKit.Asset<ContantIncrementDBDistanceCalculator>(("distDBEntries",
                Levels.Select((level, i) => new DistDBEntry { level = level, distIncrPerFrame = Info[i].meters }).ToList()));
            DistanceDB.name = "Distance DB";

            StoryDB = SceneKit.Asset<LevelStoryDataDB>(("levelDescriptionInfo", Levels.Select((level, i) => new LevelDescriptionInfo
            {
                level = level,
                levelImage = new Texture2D { name = $"{Info[i].bundle}_story" },
                extraIcon = new Sprite { name = $"{Info[i].bundle}_icon" },
                levelName = Info[i].name,
                category = Info[i].category,
                location = Info[i].location,
                description = Info[i].description
            }).ToList()));
            StoryDB.name = "Storytelling DB";
        }

        /// <summary>A level whose three layers load from the persistent path the download fills.</summary>
        private static Level MakeLevel(int index, string bundle, string name)
        {
            // The subpath must equal the relative url the download uses, so the persistent path
            // load finds the file the download wrote.
            T Layer<T>(string layer) where T : ScriptableObject
            {
                var source = SceneKit.Asset<T>(("assetBundleSubpath", $"{LevelsFolder}{bundle}_{layer}"), ("assetLoadType", AssetLoadType.PersistentPath));
                source.name = $"{bundle}_{layer}";
                return source;
            }

            // Layers is indexed by position: 0 background, 1 alpha, 2 physics; only physics is a
            // sprite source.
            var frames = SceneKit.Asset<AssetBundleFrameSource>(
                ("backgroundLayer", Layer<AssetBundleImageSource>(Layers[0])),
                ("alphaLayer", Layer<AssetBundleImageSource>(Layers[1])),
                ("physicsLayer", Layer<AssetBundleSpriteSource>(Layers[2])));
            frames.name = $"{bundle} frames";

            var level = SceneKit.Asset<Level>(("levelIndex", index), ("levelName", name), ("frameAssets", frames));
            level.name = bundle;
            return level;
        }
    }
}
