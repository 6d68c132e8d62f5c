using System;
using AssetBundleControl;
using AssetBundleControl.AssetLoader;
using AssetBundleControl.LocalDownloads;
using DataAccessLayer;
using DataAccessLayer.WebAPI;
using LevelManagement;
using LevelManagement.DistanceCounters;
using Management;
using Player.Info;
using Scoring.Managers;
using Updaters;

namespace Host
{
    /// <summary>
    /// Boot: the persistent managers and settings (each on its own root object, as DontDestroyOnLoad
    /// needs), then the ManagerLoader that opens Loading once the LevelManager is loaded.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            // The Uri constructor throws if --server is not an absolute address.
            var server = new Uri(HostOptions.Server);

            var levelManager = SceneKit.Add<LevelManager>(SceneKit.Obj("LevelManager"),
                ("mapSceneName", "Map"),
                ("levelSceneName", "Runner"),
                ("levels", GameData.Levels));
            SceneKit.Add<GameModeManager>(SceneKit.Obj("GameModeManager"),
                ("levelManager", levelManager),
                ("gameMode", GameMode.None));
            SceneKit.Add<ScoringManager>(SceneKit.Obj("ScoringManager"),
                ("pointsPerFrame", 1),
                ("pointsPerKilledEnemy", 50));
            SceneKit.Add<DistanceCalculator>(SceneKit.Obj("DistanceCalculator"),
                ("distanceCalculatorInfoObject", GameData.DistanceDB));
            // The debug and prod connections both point at the --server address.
            SceneKit.Add<WebAPIController>(SceneKit.Obj("WebAPIController"),
                ("enableDebug", true),
                ("debugConnection", Connection(server)),
                ("prodConnection", Connection(server)),
                ("testConnectionSeconds", 20));
            SceneKit.Add<PlayerInfoManager>(SceneKit.Obj("PlayerInfoManager"),
                ("removeInfoOnInit", false));
            SceneKit.Add<AssetDownloadManager>(SceneKit.Obj("AssetDownloadManager"),
                ("downloadsDB", GameData.DownloadDB),
                ("maxDownloadAttempts", 2));
            // The factory keeps no object alive by itself, so it shares the aux loader's persistent object.
            var loaders = SceneKit.Obj("AssetLoaders");
            SceneKit.Add<AuxAssetLoader>(loaders);
            SceneKit.Add<AssetBundleLoaderFactory>(loaders,
                ("serverBaseUrl", HostOptions.Server + GameData.AssetsFolder),
                ("signature", string.Empty));
            // These types are added by their full names rather than as type arguments.
            SceneKit.AddInternal(SceneKit.Obj("DebugSettings"), "GameBehaviour.GeneralDebug.DebugSettings", ("assetBundleLoadVerbose", false));
            SceneKit.AddInternal(SceneKit.Obj("GeneralSettings"), "GameBehaviour.GeneralSettings.GeneralSettings", ("targetFPS", 30));
            SceneKit.AddInternal(SceneKit.Obj("GameLevelPropertiesManager"), "LevelManagement.GameLevelPropertiesManager");
            SceneKit.Add<UpdatesManager>(SceneKit.Obj("UpdatesManager"),
                ("loadingSceneName", "Loading"),
                ("checkUpdatesSeconds", 30f));

            // Holds the same LevelManager instance as GameModeManager.
            SceneKit.Add<ManagerLoader>(SceneKit.Obj("ManagerLoader"),
                ("levelManager", levelManager),
                ("sceneName", "Loading"));
        }

        /// <summary>A web API connection to the --server address over http.</summary>
        private static Connection Connection(Uri server)
        {
            var connection = new Connection();
            // Always plain http, whatever the scheme of --server.
            SceneKit.Set(connection, "http", HttpType.Http);
            SceneKit.Set(connection, "host", server.Host);
            SceneKit.Set(connection, "port", (uint)server.Port);
            return connection;
        }
    }
}
