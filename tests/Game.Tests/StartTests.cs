/*
 * Checks the start-up path. Boot brings up the managers and the Loading scene; Loading downloads
 * the level bundles into the host's data directory and then opens Map. Separate tests cover the
 * server-down path and the Android mobile-data warning, both of which stop before Map until
 * resolved. Each test performs its own boot through GameFixture, optionally with another server
 * address, platform or mobile-data flag, and then waits on scene and UI state with RunUntil.
 */
using System.IO;
using System.Linq;
using AssetBundleControl.LocalDownloads;
using Host;
using LevelManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J1 and J2: Boot's managers open Loading, which downloads the levels and opens Map.</summary>
    public class StartTests
    {
        /// <summary>
        /// Null while no active WorkingText exists, so the failure assertion can print the value as
        /// it is.
        /// </summary>
        private static string WorkingText => EngineHost.FindActive("WorkingText")?.GetComponent<TMP_Text>().text;

        [Fact]
        public void BootOpensLoading()
        {
            GameFixture.Boot();
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Loading", 5));
            Assert.NotNull(LevelManager.Instance);
            // Exactly two levels are configured.
            Assert.Equal(2, LevelManager.Instance.Levels.Count);
            Assert.NotNull(EngineHost.FindActive("WebAPIController"));
        }

        [Fact]
        public void LoadingDownloadsLevelsOpensMapAndComputesFrameTotals()
        {
            GameFixture.BootToMap();

            // The manager type and its Instance, GameLevelProperties and TotalFrames members are
            // reached by name, so they must match exactly, or GetProperty returns null and the
            // next call throws.
            var manager = typeof(LevelManager).Assembly.GetType("LevelManagement.GameLevelPropertiesManager");
            var instance = manager.GetProperty("Instance").GetValue(null);
            var properties = manager.GetProperty("GameLevelProperties").GetValue(instance);
            var totalFrames = (int)properties.GetType().GetProperty("TotalFrames").GetValue(properties);
            // The expected total is the sum of frame counts across all levels.
            var expected = LevelManager.Instance.Levels.Sum(level => level.FrameAssets.GetNumberOFItems());
            Assert.True(expected > 0);
            Assert.Equal(expected, totalFrames);
            // After the download, twelve files lie under AssetsJuego paths in the data directory.
            Assert.Equal(12, Directory.GetFiles(HostOptions.DataDir, "*", SearchOption.AllDirectories).Count(f => f.Contains("AssetsJuego")));

            // A second start on the same data finds no differences and still opens the map.
            GameFixture.Restart();
            // Right after the restart, null means the comparison has not run yet. It then becomes
            // false because the files on disk already match.
            Assert.Null(AssetDownloadManager.Instance.DifferencesExist);
            Assert.True(EngineHost.RunUntil(() => AssetDownloadManager.Instance.DifferencesExist != null, 10));
            Assert.False(AssetDownloadManager.Instance.DifferencesExist);
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 10));
        }

        [Fact]
        public void ServerDownShowsFailureText()
        {
            GameFixture.Boot("http://127.0.0.1:1/");
            // Every bundle is tried twice, 2 s apart; scaled time keeps the test short.
            Time.timeScale = 20f;
            // The second argument is the failure message and shows the text actually displayed.
            Assert.True(EngineHost.RunUntil(() => WorkingText == "Could not establish connection. Try again later.", 20), WorkingText);
            Assert.Equal("Loading", Scenes.Active);
        }

        [Fact]
        public void AndroidOnMobileDataWarnsUntilConfirmed()
        {
            GameFixture.Boot(platform: RuntimePlatform.Android, mobileData: true);
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("WarnPanel") != null, 10));
            EngineHost.Run(1);
            // While the warning is shown, no download starts: after one second there is no
            // progress panel and no AssetsJuego files.
            Assert.Null(EngineHost.FindActive("ProgressPanel"));
            Assert.DoesNotContain(Directory.GetFiles(HostOptions.DataDir, "*", SearchOption.AllDirectories), f => f.Contains("AssetsJuego"));

            EngineHost.FindActive("ContinueButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 30));
            // Confirming downloads the bundles into an Android platform folder.
            Assert.True(File.Exists(Path.Combine(HostOptions.DataDir, "AssetsJuego", "Android", "levels", "level1_background")));
        }
    }
}
