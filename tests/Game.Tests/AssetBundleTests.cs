/*
 * Runs the game's asset bundle download and loading code against a local HTTP server started
 * through GameFixture, using the engine host to step frames. Each test first resets the engine,
 * picks the Windows player platform and gives itself a new temporary persistent data path, so
 * files written by one test never reach another. Components are built with SceneKit, which sets
 * their serialized fields by name. The tests then either step frames with EngineHost until a
 * condition holds within a time limit, or call loaders and checkers directly. Server failures use
 * an address on a free port, and local bundles are plain text files that list one asset path per
 * line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using System.Threading.Tasks;
using AssetBundleControl;
using AssetBundleControl.AssetBundleLoaders;
using Assets.Scripts.AssetBundleControl.AssetLoader;
using AssetBundleControl.AssetLoader;
using AssetBundleControl.LocalDownloads;
using Environment.ImageSources;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J2 and J17: downloads, bundle sources, checkers and the bundle manager against the server stand-in.</summary>
    public class AssetBundleTests
    {
        /// <summary>
        /// Each level has one bundle per layer, so two levels give 2 × 3 = 6 bundles, and 12 files
        /// once each bundle's .manifest is counted.
        /// </summary>
        private static readonly string[] Layers = { "background", "alpha", "physics" };

        /// <summary>
        /// The bundle folder on the test server; the StandaloneWindows64 and Android folders below
        /// it match the platform set on Application.
        /// </summary>
        private static string Assets => GameFixture.StartServer() + "AssetsJuego/";

        /// <summary>
        /// The Windows player platform is why downloaded and local files are looked for under a
        /// StandaloneWindows64 folder.
        /// </summary>
        private static void Engine()
        {
            EngineHost.Reset();
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.persistentDataPath = Directory.CreateTempSubdirectory("net").FullName;
        }

        /// <summary>
        /// The component is added to an inactive object and its fields are set before the object is
        /// activated. maxDownloadAttempts of 2 bounds the retries in the unreachable-server test.
        /// </summary>
        private static AssetDownloadManager Downloads(string serverUrl, params string[] files)
        {
            var db = SceneKit.Asset<AssetBundleDownloadDB>(("serverUrl", serverUrl), ("relativeUrlsToDownload", files.ToList()));
            var go = SceneKit.Obj("AssetDownloadManager", active: false);
            var manager = SceneKit.Add<AssetDownloadManager>(go, ("downloadsDB", db), ("maxDownloadAttempts", 2));
            go.SetActive(true);
            return manager;
        }

        /// <summary>The loader factory (pointing at the server), the aux loader and the game's internal debug settings.</summary>
        private static AssetBundleLoaderFactory Loaders(string serverBaseUrl)
        {
            var go = SceneKit.Obj("AssetLoaders");
            SceneKit.Add<AuxAssetLoader>(go);
            SceneKit.AddInternal(go, "GameBehaviour.GeneralDebug.DebugSettings");
            return SceneKit.Add<AssetBundleLoaderFactory>(go, ("serverBaseUrl", serverBaseUrl));
        }

        [Fact]
        public void DownloadManagerFetchesSampleBundlesThenFindsNoDifferences()
        {
            Engine();
            // This gives the 12 paths levels/level1_background, levels/level1_background.manifest,
            // … through levels/level2_physics.manifest.
            var files = new[] { "level1", "level2" }.SelectMany(level => Layers.SelectMany(layer => new[] { $"levels/{level}_{layer}", $"levels/{level}_{layer}.manifest" })).ToArray();
            var manager = Downloads(Assets, files);
            bool? result = null;
            manager.OnDownloadResult += (_, ok) => result = ok;
            // DifferencesExist stays null until the manager has compared local and server files;
            // with an empty data path, every listed file counts as a difference.
            Assert.True(EngineHost.RunUntil(() => manager.DifferencesExist != null, 10));
            Assert.True(manager.DifferencesExist);

            manager.StartDownload();
            Assert.True(EngineHost.RunUntil(() => result != null, 20));
            Assert.True(result);
            // The platform folder StandaloneWindows64 follows the Windows player platform set in
            // Engine; 12 = 2 levels × 3 layers × (bundle + manifest).
            var local = Path.Combine(Application.persistentDataPath, "AssetsJuego", "StandaloneWindows64", "levels");
            Assert.Equal(12, Directory.GetFiles(local).Length);
            Assert.Equal(40, File.ReadAllLines(Path.Combine(local, "level1_physics")).Length);

            // The data path is saved across Reset and set again, so the second manager compares
            // against the files just downloaded and reports no differences.
            var data = Application.persistentDataPath;
            EngineHost.Reset();
            Application.persistentDataPath = data;
            manager = Downloads(Assets, files);
            Assert.True(EngineHost.RunUntil(() => manager.DifferencesExist != null, 10));
            Assert.False(manager.DifferencesExist);
        }

        [Fact]
        public void DownloadFromUnreachableServerFailsAfterItsRetries()
        {
            Engine();
            // Scaled time runs twenty times faster, so waits between attempts that are timed on
            // scaled time pass well inside the limits below.
            Time.timeScale = 20f;
            // Nothing listens on a free port, so every attempt fails and the result comes after
            // the two attempts that maxDownloadAttempts allows.
            var manager = Downloads($"http://127.0.0.1:{Net.FreePort()}/AssetsJuego/", "levels/level1_background");
            bool? result = null;
            manager.OnDownloadResult += (_, ok) => result = ok;
            Assert.True(EngineHost.RunUntil(() => manager.DifferencesExist != null, 10));
            manager.StartDownload();
            Assert.True(EngineHost.RunUntil(() => result != null, 10));
            Assert.False(result);
            // A failed download must leave no file, partial or whole, anywhere under the data
            // path.
            Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void ServerFrameSourceLoadsThroughTheFactory()
        {
            Engine();
            Loaders(Assets);
            // Builds one layer source for the level2 bundle of the given layer, fetched from the
            // server through the factory that Loaders set up.
            T Layer<T>(string layer) where T : ScriptableObject =>
                SceneKit.Asset<T>(("assetBundleSubpath", $"levels/level2_{layer}"), ("assetLoadType", AssetLoadType.Server));
            var frames = SceneKit.Asset<AssetBundleFrameSource>(("backgroundLayer", Layer<AssetBundleImageSource>("background")),
                ("alphaLayer", Layer<AssetBundleImageSource>("alpha")), ("physicsLayer", Layer<AssetBundleSpriteSource>("physics")));

            frames.StartLoading();
            Assert.True(EngineHost.RunUntil(frames.AllItemsLoaded, 10));

            var items = frames.GetItems().ToList();
            Assert.Equal(36, frames.GetNumberOFItems());
            Assert.Equal(36, items.Count);
            // Items pair the frames of the three layers by index, and each frame name is the
            // bundle name plus a three-digit index (000 to 035 for 36 frames).
            Assert.Equal("level2_background_000 level2_alpha_000 level2_physics_000", $"{items[0].Background.name} {items[0].Alpha.name} {items[0].Physics.name}");
            Assert.Equal("level2_background_035", items[35].Background.name);

            // AllItemsLoaded turns false as soon as unloading starts; the frames that follow let
            // the loaded textures be destroyed.
            frames.StartUnloading();
            Assert.False(frames.AllItemsLoaded());
            EngineHost.Run(0.1f);
            // This is compared with == rather than Assert.Null, because a destroyed engine object
            // compares equal to null while the reference itself is still set.
            Assert.True(items[0].Background == null);
        }

        [Fact]
        public void CheckersFindServerAndLocalBundles()
        {
            Engine();
            var factory = Loaders(Assets);
            // The server checker is true only for a bundle present on a reachable server: a
            // missing level3 bundle and a free-port server both give false.
            Assert.True(factory.GetAssetBundleLoaderFactory("levels/level1_physics", AssetLoadType.Server).GetAssetBundleChecker().Check());
            Assert.False(factory.GetAssetBundleLoaderFactory("levels/level3_physics", AssetLoadType.Server).GetAssetBundleChecker().Check());
            Assert.False(Loaders($"http://127.0.0.1:{Net.FreePort()}/AssetsJuego/").GetAssetBundleLoaderFactory("levels/level1_physics", AssetLoadType.Server).GetAssetBundleChecker().Check());

            // The factory was built under the Windows platform, but this local checker looks in
            // the Android folder. So the platform is read when the checker is made or run, not
            // when the factory is made.
            Application.platform = RuntimePlatform.Android;
            var local = factory.GetAssetBundleLoaderFactory("levels/level1_physics", AssetLoadType.PersistentPath).GetAssetBundleChecker();
            Assert.False(local.Check());
            var folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "AssetsJuego", "Android", "levels"));
            // A one-line bundle file is enough for the same checker to report true; the earlier
            // false shows the result is not cached.
            File.WriteAllText(Path.Combine(folder.FullName, "level1_physics"), "Assets/a.png\n");
            Assert.True(local.Check());
        }

        [Fact]
        public void BundleManagerDownloadsABundleAndLoadsNamedAssets()
        {
            Engine();
            // The bundle manager takes the full bundle URL, including the platform folder, unlike
            // the factory, which takes a subpath and a load type.
            var url = Assets + "StandaloneWindows64/levels/level1_alpha";
            Assert.True(Net.Drive(AssetBundleManager.Instance.DownloadAssetBundle(url)));
            Assert.True(AssetBundleManager.Instance.IsAssetBundleDownloaded(url));

            // A name can be a short asset name or a full asset path. A name missing from the
            // bundle gives null in its slot, so the result keeps the request's order and length.
            var assets = AssetBundleManager.Instance.LoadAssetsFromBundle<Texture2D>(url,
                new[] { "level1_alpha_007", "Assets/Bundles/Levels/Level1/Alpha/level1_alpha_039.png", "level2_alpha_000" });
            Assert.Equal(new[] { "level1_alpha_007", "level1_alpha_039", null }, assets.Select(a => a == null ? null : a.name));
            // A URL that was never downloaded gives null for the whole result, not a list of
            // nulls.
            Assert.Null(AssetBundleManager.Instance.LoadAssetsFromBundle<Texture2D>(url + "x", new[] { "level1_alpha_007" }));

            AssetBundleManager.Instance.Unload(url, true);
            Assert.False(AssetBundleManager.Instance.IsAssetBundleDownloaded(url));

            // A bundle missing on the server is not kept as downloaded.
            var missing = Assets + "StandaloneWindows64/levels/level3_alpha";
            Assert.True(Net.Drive(AssetBundleManager.Instance.DownloadAssetBundle(missing)));
            Assert.False(AssetBundleManager.Instance.IsAssetBundleDownloaded(missing));
        }

        [Fact]
        public async Task ManifestNamesOnlyItsAssetsAndALoopOverNoAssetEnds()
        {
            Engine();
            Loaders(Assets);
            var folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "AssetsJuego", "StandaloneWindows64")).FullName;
            File.WriteAllText(Path.Combine(folder, "frames"), "Assets/Frames/a.png\n");
            // The inspector names only the entries listed under Assets; the path under
            // Dependencies is left out.
            File.WriteAllText(Path.Combine(folder, "frames.manifest"), "Assets:\n- Assets/Frames/a.png\nDependencies:\n- /builds/AssetBundles/shared\n");
            var inspector = AssetBundleLoaderFactory.Instance.GetAssetBundleLoaderFactory("frames", AssetLoadType.PersistentPath).GetAssetBundleObjectInspector();
            Assert.Equal(new[] { "Assets/Frames/a.png" }, inspector.GetAssetNames());

            // With no assets in the manifest, the loop source has nothing to cycle through.
            // GetItems runs on a worker thread with a 5-second limit, so an endless loop fails the
            // test by timing out instead of hanging the run.
            File.WriteAllText(Path.Combine(folder, "frames.manifest"), "Assets: []\nDependencies: []\n");
            var loop = SceneKit.Asset<LoopableAssetBundleImageSource>(("assetBundleSubpath", "frames"), ("assetLoadType", AssetLoadType.PersistentPath));
            loop.StartLoadAssetBundle();
            Assert.True(EngineHost.RunUntil(() => loop.IsLoaded, 5));
            Assert.Empty(await Task.Run(() => loop.GetItems().ToList()).WaitAsync(TimeSpan.FromSeconds(5)));
        }
    

        /// <summary>
        /// Exposes the loader's protected count of loaded items and its finished flag for the
        /// checks below.
        /// </summary>
        private class BufferProbe : BufferedAsyncAssetLoader<Texture2D>
        {
            public BufferProbe(IEnumerable<string> names) : base(names, 1) { }

            public int Loaded => LoadedItems.Count;

            public bool Finished => HasFinished;
        }

        [Fact]
        public void LocalBundleLoadsSynchronouslyAndItsAssetsAheadOfTheConsumer()
        {
            Engine();
            Loaders(Assets);
            // The synchronous loader takes a full file path, so the bundle file is written
            // straight into the data path rather than under AssetsJuego.
            var path = Path.Combine(Application.persistentDataPath, "frames");
            var names = Enumerable.Range(0, 6).Select(i => $"frame_{i}").ToList();
            File.WriteAllLines(path, names.Select(n => $"Assets/Frames/{n}.png"));
            AssetBundle bundle = null;
            var loader = new SynchronousAssetLoaderFromLocalPath(path);
            loader.OnLoadCompleted += (_, loaded) => bundle = loaded;
            loader.StartLoad();
            // The load is synchronous: OnLoadCompleted has already fired by the time StartLoad
            // returns.
            Assert.NotNull(bundle);

            var buffered = new BufferProbe(names);
            // The requested asset comes back at once. Frames then load further names ahead of the
            // consumer: 3 after the first request, 4 after asking for frame_1, still short of all
            // 6, so the loader has not finished.
            Assert.Equal("frame_0", buffered.LoadAsset(bundle, "frame_0").name);
            EngineHost.Run(0.2f);
            Assert.Equal(3, buffered.Loaded);
            buffered.LoadAsset(bundle, "frame_1");
            EngineHost.Run(0.2f);
            Assert.Equal(4, buffered.Loaded);
            Assert.False(buffered.Finished);

            var other = AssetBundle.LoadFromFile(path);
            // A buffer that has started on one bundle throws when given a different bundle object,
            // even one loaded from the same file.
            Assert.Throws<InvalidOperationException>(() => buffered.LoadAsset(other, "frame_2"));
            other.Unload(true);

            // Unloading clears the loader's AssetBundle. A missing file leaves it null and does
            // not throw.
            loader.StartUnload(bundle);
            Assert.Null(loader.AssetBundle);
            var missing = new SynchronousAssetLoaderFromLocalPath(path + "_missing");
            missing.StartLoad();
            Assert.Null(missing.AssetBundle);
        }
    }
}
