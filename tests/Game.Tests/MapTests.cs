/*
 * Exercises the Map scene end to end. Each test boots the game through GameFixture until Map is
 * active, then drives it only from outside: button clicks, key presses, pointer events, elapsed
 * engine time, and direct posts to the server. It then asserts on scene objects, PlayerPrefs, the
 * active scene and the LevelManager and GameModeManager singletons. The Map, Click and Text
 * helpers find objects by name with EngineHost.FindActive, so a renamed or inactive object breaks
 * every test that uses it. Most tests share the in-process server, while the update test starts a
 * server on its own copy of the content.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Host;
using LevelManagement;
using TMPro;
using UIElements.Menu_Scene.ButtonControllers;
using UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel;
using UIElements.Ranking;
using UnityEngine;
using Updaters;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Map scene as the host builds it: profile, discover, competition, rankings, level names.
    /// </summary>
    public class MapTests
    {
        /// <summary>Boots to the map and lets its components start.</summary>
        private static void Map()
        {
            // BootToMap already throws a TimeoutException if Map is not active within 30 seconds
            // of engine time.
            GameFixture.BootToMap();
            // A tenth of a second of engine time lets the freshly loaded components run their
            // start-up before any assertion reads them.
            EngineHost.Run(0.1f);
        }

        /// <summary>
        /// The tests assert null from FindActive for hidden panels, so clicking a button that is
        /// inactive or missing fails with a NullReferenceException rather than doing nothing.
        /// </summary>
        private static void Click(string name) => EngineHost.FindActive(name).GetComponent<Button>().onClick.Invoke();

        private static string Text(string name) => EngineHost.FindActive(name).GetComponent<TMP_Text>().text;

        [Fact]
        public void ProfilePanelOpensWithoutNamesAndSavesThem()
        {
            // Boot gives each run a new data folder, so the profile panel opens on its own with
            // empty inputs.
            Map();
            Assert.NotNull(EngineHost.FindActive("PlayerInfoPanel"));
            Assert.Equal("", EngineHost.FindActive("PlayerNameInput").GetComponent<TMP_InputField>().text);

            // The inputs are filled by setting their text directly, and Save then writes the
            // player_name and company keys that are checked after the panel closes.
            EngineHost.FindActive("PlayerNameInput").GetComponent<TMP_InputField>().text = "Ana";
            EngineHost.FindActive("CompanyNameInput").GetComponent<TMP_InputField>().text = "Acme";
            Click("SaveButton");
            Click("CloseInfoButton");
            Assert.Null(EngineHost.FindActive("PlayerInfoPanel"));
            Assert.Equal("Ana", PlayerPrefs.GetString("player_name"));
            Assert.Equal("Acme", PlayerPrefs.GetString("company"));

            // Next run with the same data: the panel stays closed and opens with the saved names.
            GameFixture.Restart();
            // Restart keeps the data folder, so this second Map load sees the saved names and must
            // not open the panel by itself.
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 30));
            EngineHost.Run(0.1f);
            Assert.Null(EngineHost.FindActive("PlayerInfoPanel"));
            // The panel only opens on the profile button now, and it comes up pre-filled from the
            // saved values.
            Click("ProfileButton");
            Assert.Equal("Ana", EngineHost.FindActive("PlayerNameInput").GetComponent<TMP_InputField>().text);
            Assert.Equal("Acme", EngineHost.FindActive("CompanyNameInput").GetComponent<TMP_InputField>().text);
        }

        [Fact]
        public void DiscoverPanelWrapsAndPlaysTheSelectedLevelInDiscovery()
        {
            Map();
            var levels = GameData.StoryDB.Levels;
            // Maps a level index to the display name from the story database, which is the text
            // the panel should show.
            string Name(int i) => GameData.StoryDB.GetLevelInfo(levels[i]).levelName;

            Click("DiscoverButton");
            // One frame is stepped after opening so that the panel shows its first level.
            EngineHost.Step();
            Assert.Equal(Name(0), Text("LevelNameText"));
            // Prev wraps from index 0 to the last index; for example, with 5 levels it goes from 0
            // to 4.
            Click("PrevButton");
            Assert.Equal(Name(levels.Count - 1), Text("LevelNameText"));
            // Pressing Next levels.Count times is one full loop, so the text ends on the last
            // level again.
            for (int i = 0; i < levels.Count; i++)
            {
                Click("NextButton");
            }
            Assert.Equal(Name(levels.Count - 1), Text("LevelNameText"));
            // The right arrow acts like Next and wraps from the last level back to index 0. The
            // Step is needed so a frame update reads the key.
            EngineHost.PressKey(KeyCode.RightArrow);
            EngineHost.Step();
            Assert.Equal(Name(0), Text("LevelNameText"));

            // Play picks Discovery mode and makes the very object levels[0] current, then the
            // Runner scene must load within 5 seconds.
            Click("PlayButton");
            Assert.Equal(GameMode.Discovery, GameModeManager.Instance.GameMode);
            Assert.Same(levels[0], LevelManager.Instance.CurrentLevel);
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Runner", 5));
        }

        [Fact]
        public void LevelButtonPlaysItsLevelInDiscovery()
        {
            Map();
            // LevelButton2 maps to Levels[1], so the number in the name is one more than the
            // index.
            Click("LevelButton2");
            Assert.Equal(GameMode.Discovery, GameModeManager.Instance.GameMode);
            Assert.Same(LevelManager.Instance.Levels[1], LevelManager.Instance.CurrentLevel);
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Runner", 5));
        }

        [Fact]
        public void CompetitionStartsAtTheFirstLevel()
        {
            Map();
            // Compete ignores any selection and always starts Competition at Levels[0].
            Click("CompeteButton");
            Assert.Equal(GameMode.Competition, GameModeManager.Instance.GameMode);
            Assert.Same(LevelManager.Instance.Levels[0], LevelManager.Instance.CurrentLevel);
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Runner", 5));
        }

        [Fact]
        public void RankingsFillFromTheServerInPages()
        {
            // The scores are posted before Map loads, so the rankings fetched at start-up can
            // include them.
            var server = GameFixture.StartServer();
            using (var http = new HttpClient())
            {
                for (int i = 1; i <= 7; i++)
                {
                    // The scores run from 900001 to 900007. Odd i gives company MapCo1 (players 1,
                    // 3, 5 and 7) and even i gives MapCo0 (players 2, 4 and 6).
                    var body = $"{{\"score\":{900000 + i},\"company\":\"MapCo{i % 2}\",\"player\":\"MapPlayer{i}\"}}";
                    var post = new HttpRequestMessage(HttpMethod.Post, server + "api/v1/scores/")
                    {
                        Content = new StringContent(body, Encoding.UTF8, "application/json")
                    };
                    // EnsureSuccessStatusCode throws on a non-success status, so a rejected post
                    // fails the test here instead of later in the ranking checks.
                    http.Send(post).EnsureSuccessStatusCode();
                }
            }
            Map();

            // Each item's texts, in load order.
            string[][] Rows<T>() where T : Component => EngineHost.SceneObjects()
                .Where(go => go.GetComponent<T>() != null && go.activeInHierarchy)
                .Select(item => EngineHost.SceneObjects()
                    .Where(go => go.transform.parent == item.transform)
                    .Select(go => go.GetComponent<TMP_Text>().text).ToArray())
                .ToArray();
            // The rankings arrive in pages, so this waits up to 10 seconds for at least seven
            // player rows and two company rows.
            Assert.True(EngineHost.RunUntil(() => Rows<PlayerRankingPanel>().Length >= 7 && Rows<CompanyRankingPanel>().Length >= 2, 10));
            // The extra half second lets any further pages and text updates settle before the rows
            // are read.
            EngineHost.Run(0.5f);

            var players = Rows<PlayerRankingPanel>();
            // The first column must be the ranks 1 to n in order with no gaps, whatever the number
            // of rows.
            Assert.Equal(Enumerable.Range(1, players.Length).Select(r => r.ToString()), players.Select(p => p[0]));
            // The lowest of the seven scores, 900001 by MapPlayer1, sits seventh.
            Assert.Equal(new[] { "7", "MapPlayer1", "MapCo1", "900001" }, players[6]);
            Assert.Equal(new[] { "1", "MapPlayer7", "MapCo1", "900007" }, players[0]);
            var companies = Rows<CompanyRankingPanel>();
            // Company rows total their players' scores: MapCo1 is 900001+900003+900005+900007 =
            // 3600016, and MapCo0 is 900002+900004+900006 = 2700012.
            Assert.Equal(new[] { "1", "MapCo1", "3600016" }, companies[0]);
            Assert.Equal(new[] { "2", "MapCo0", "2700012" }, companies[1]);
        }

        [Fact]
        public void BundleMadeNewerOnTheServerShowsTheUpdateButtonWhichDownloadsIt()
        {
            // A server stand-in of its own, on a copy of the sample content.
            var content = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            // The whole default content tree is copied with its relative paths, so this test can
            // touch a bundle without changing what the shared server serves.
            foreach (var file in Directory.GetFiles(GameServer.ServerApp.DefaultContentDir, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(content, Path.GetRelativePath(GameServer.ServerApp.DefaultContentDir, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // OwnServer serves the copied folder and reports the port it listens on.
            Net.OwnServer(out int port, content);
            // The first boot on a new data folder downloads every bundle before Map loads.
            GameFixture.Boot($"http://127.0.0.1:{port}/");
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 30));

            // A second start on the same data: Loading waits for the check, then has nothing to fetch.
            GameFixture.Restart();
            // The private check interval is set to one second after the restart, so the periodic
            // update check runs often enough for the waits below.
            SceneKit.Set(UpdatesManager.Instance, "checkUpdatesSeconds", 1f);
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 30));
            // Two seconds of checks against unchanged content must not bring up the update button.
            EngineHost.Run(2f);
            Assert.Null(EngineHost.FindActive("UpdateButton"));

            // Last-Modified counts whole seconds: 2 s after the download the bundle is newer.
            var bundle = Path.Combine(content, "AnyPlatform", "levels", "level2_alpha");
            File.SetLastWriteTime(bundle, DateTime.Now);
            // A periodic check should notice the newer bundle and show the button within 5
            // seconds.
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("UpdateButton") != null, 5));
            // Nothing downloads it before the click.
            EngineHost.Run(1f);
            // The click must first switch to Loading within a second and then return to Map once
            // the download is done.
            Click("UpdateButton");
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Loading", 1));
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 10));
            EngineHost.Step();
            Assert.Null(EngineHost.FindActive("UpdateButton"));
            // Single also proves there is exactly one local copy of the bundle. A write time at
            // least the server's shows the copy was fetched again.
            var local = Directory.GetFiles(HostOptions.DataDir, "level2_alpha", SearchOption.AllDirectories).Single();
            Assert.True(File.GetLastWriteTime(local) >= File.GetLastWriteTime(bundle));
        }

        [Fact]
        public void TouchHighlightCyclesOverASingleRandomizedButton()
        {
            // An Android boot puts the map into touch mode, where the button controller cycles a
            // highlight instead of waiting for hovers.
            GameFixture.Boot(platform: RuntimePlatform.Android);
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 30));
            var controller = EngineHost.FindActive("LevelButtonControllers").GetComponent<HighlightableButtonController>();
            // Cutting the private button list to its first entry and turning on randomize leaves
            // the random pick only one choice, so the highlighted name is predictable.
            SceneKit.Set(controller, "levelButtons", controller.LevelButtons.Take(1).ToArray());
            SceneKit.Set(controller, "randomize", true);

            // The highlight text starts empty and is filled when the first button is highlighted.
            Assert.True(EngineHost.RunUntil(() => Text("LevelNameTextHighlight") != "", 5));
            Assert.Equal(LevelManager.Instance.Levels[0].LevelName, Text("LevelNameTextHighlight"));
        }

        [Fact]
        public void HoveredLevelShowsItsName()
        {
            Map();
            var name = EngineHost.FindActive("LevelNameTextReactive").GetComponent<TMP_Text>();
            // The reactive name starts fully transparent until a level button is hovered.
            Assert.Equal(0f, name.color.a);
            // A handler added to the panel at runtime takes part too.
            var added = SceneKit.Add<LevelNameTextReactive>(SceneKit.Obj("AddedName"), ("levelText", SceneKit.Add<TextMeshProUGUI>(SceneKit.Obj("AddedLabel"))));
            // One frame wakes the new components before the panel registers the handler.
            EngineHost.Step();
            var panel = EngineHost.FindActive("LevelNamePanelReactive").GetComponent<LevelNamePanelReactive>();
            panel.Add(added);
            Assert.Contains(added, panel.GetChildren());

            // Hovering LevelButton2 shows the name of Levels[1]. The 0.4 seconds lets the fade-in
            // reach full alpha, which is compared to two decimals.
            EngineHost.PointerEnter(EngineHost.FindActive("LevelButton2"));
            EngineHost.Run(0.4f);
            Assert.Equal(LevelManager.Instance.Levels[1].LevelName, name.text);
            Assert.Equal(1f, name.color.a, 2);
            // The handler added at run time fades in its own label along with the scene's one.
            Assert.Equal(1f, EngineHost.FindActive("AddedLabel").GetComponent<TMP_Text>().color.a, 2);

            // Meanwhile the backdrop plays its frames from the StreamingAssets bundle.
            var backdrop = EngineHost.FindActive("MapBackdrop").GetComponent<RawImage>();
            var frame = backdrop.texture.name;
            // Leaving the button fades both out again over the same 0.4 seconds.
            EngineHost.PointerExit(EngineHost.FindActive("LevelButton2"));
            EngineHost.Run(0.4f);
            Assert.Equal(0f, name.color.a, 2);
            Assert.StartsWith("map_backdrop_", backdrop.texture.name);
            // The backdrop frame name must differ after 0.4 seconds of engine time, which shows
            // its animation advances on its own.
            Assert.NotEqual(frame, backdrop.texture.name);
        }
    }
}
