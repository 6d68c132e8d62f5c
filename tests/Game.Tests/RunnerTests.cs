/*
 * Drives the Runner scene through the engine host and checks its gameplay from start to end. It
 * covers backdrop frames and score advancing, the order of levels in each game mode, jumping,
 * enemy damage and kills, healing, pausing and the score upload. Each test boots to Map, then sets
 * the game mode and level with the same manager calls the menu uses. It then advances simulated
 * time with Step, Run or RunUntil and reads state back through the static lookup properties. Those
 * properties search the scene on every access, so they see objects created or destroyed after a
 * test began. Several tests raise Time.timeScale so that a whole level run fits inside the wait
 * limits.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Assets.Scripts.PowerUps.Spawning;
using DataAccessLayer.WebAPI;
using Environment.ImageTransitioners;
using Host;
using LevelManagement;
using Player.Lifetime;
using Scoring.LevelScorerControllers;
using Scoring.Managers;
using TMPro;
using UIElements.General.Animation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J7–J12, J14: the Runner scene as the host builds it, entered the way the menu enters it.</summary>
    public class RunnerTests
    {
        /// <summary>
        /// Evaluated on every access, so after Load or Play it returns the controller in the newly
        /// built Runner scene.
        /// </summary>
        private static ImageTransitionerController Transitioner => EngineHost.FindActive("Transitioner").GetComponent<ImageTransitionerController>();
        private static GameObject Player => EngineHost.FindActive("Player");
        private static BaseDamageable Damageable => Player.GetComponent<BaseDamageable>();
        private static MergedLevelScorer Scorer => EngineHost.FindActive("Scoring").GetComponent<MergedLevelScorer>();
        /// <summary>
        /// Vertical velocity of the player's Rigidbody2D: the jump tests read 0 as no jump applied
        /// and a positive value as a jump.
        /// </summary>
        private static float JumpVelocity => Player.GetComponent<Rigidbody2D>().velocity.y;
        /// <summary>
        /// Counts active clones of the health icon, one per remaining health point, so a
        /// full-health player shows 3.
        /// </summary>
        private static int HealthIcons => EngineHost.SceneObjects().Count(go => go.name == "HealthPointIcon(Clone)" && go.activeInHierarchy);
        /// <summary>
        /// The null-conditional covers only the lookup: this returns null when no active object has
        /// that name, but throws if the object has no TMP_Text.
        /// </summary>
        private static string Text(string name) => EngineHost.FindActive(name)?.GetComponent<TMP_Text>().text;
        /// <summary>
        /// Invokes the onClick listeners directly, so no pointer event or raycast is involved.
        /// </summary>
        private static void Click(string name) => EngineHost.FindActive(name).GetComponent<Button>().onClick.Invoke();

        /// <summary>Map, then the mode and level set as the menu sets them; returns once Runner is built.</summary>
        private static void Load(GameMode mode, int level = 0)
        {
            GameFixture.BootToMap();
            // The mode is set before GoToLevel, in the menu's order. The level index selects from
            // LevelManager.Levels, where 0 is level one.
            GameModeManager.Instance.SetGameMode(mode);
            LevelManager.Instance.GoToLevel(LevelManager.Instance.Levels[level]);
            // Waits up to 5 s of host time for the scene switch. The scene is built at this point,
            // but its first backdrop frame may not be showing yet.
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Runner", 5));
        }

        /// <summary>Load, then run until the first backdrop frame shows.</summary>
        private static void Play(GameMode mode, int level = 0)
        {
            Load(mode, level);
            // Waits up to 10 s for the first non-null frame, which is the point where play begins.
            Assert.True(EngineHost.RunUntil(() => Transitioner.CurrentFrame != null, 10));
        }

        private static GameObject NextEnemy()
        {
            GameObject enemy = null;
            // The predicate assigns as it tests so that the found object is available after the
            // wait. Either spawn side counts, and the left one is checked first.
            Assert.True(EngineHost.RunUntil(() => (enemy = EngineHost.FindActive("EnemyLeft(Clone)") ?? EngineHost.FindActive("EnemyRight(Clone)")) != null, 10));
            return enemy;
        }

        private static void Hit(GameObject by)
        {
            var enemy = NextEnemy();
            EngineHost.Collide(by, enemy);
            EngineHost.Step();
            // Uses == instead of Assert.Null because a destroyed Unity object compares equal to
            // null through UnityEngine.Object's operator while the C# reference remains. The Step
            // after Collide gives the destruction time to happen.
            Assert.True(enemy == null);
        }

        [Fact]
        public void FramesAdvanceWithDistanceAndScore()
        {
            Play(GameMode.Competition);
            var frame = Transitioner.CurrentFrame;
            var score = Scorer.GetScore();

            // One second of play must move to another frame and add at least 5 points.
            EngineHost.Run(1);
            Assert.NotSame(frame, Transitioner.CurrentFrame);
            Assert.True(Scorer.GetScore() >= score + 5, $"score {Scorer.GetScore()}");
            // After one second the text must read PK+0,0 followed by two digits from 05 through
            // 99.
            Assert.Matches(@"^PK\+0,0(0[5-9]|[1-9]\d)$", Text("DistanceText"));
            Assert.StartsWith("level1_background", EngineHost.FindActive("Background").GetComponent<RawImage>().texture.name);
            // Once the first frame has shaped the ground, its collider has exactly one path.
            Assert.Equal(1, EngineHost.FindActive("Ground").GetComponent<PolygonCollider2D>().pathCount);
        }

        [Fact]
        public void CompetitionPlaysLevelOneThenLevelTwoAndEnds()
        {
            Play(GameMode.Competition);
            var levels = LevelManager.Instance.Levels;
            Assert.Same(levels[0], LevelManager.Instance.CurrentLevel);
            // Level two's frame assets are loaded in advance while level one is still current.
            Assert.True(levels[1].FrameAssets.AllItemsLoaded());

            // Four times game speed lets each level finish within its 10 s wait.
            Time.timeScale = 4f;
            Assert.True(EngineHost.RunUntil(() => LevelManager.Instance.CurrentLevel == levels[1], 10));
            // Once level two is current, level one's frame assets are no longer all loaded.
            Assert.False(levels[0].FrameAssets.AllItemsLoaded());
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("CompeteEndgamePanel") != null, 10));

            Assert.Null(EngineHost.FindActive("DiscoverEndgamePanel"));
            // 40 points for level one plus 36 for level two; the Discovery test gets the same 36
            // from level two alone.
            Assert.Equal(40 + 36, Scorer.GetScore());
            Assert.Equal("Score: 76", Text("CompeteScoreText"));
            Assert.StartsWith("Total Distance: 0", Text("CompeteDistanceText"));
            // The Enemies object is gone by the time the end panel is shown.
            Assert.Null(EngineHost.FindActive("Enemies"));
        }

        [Fact]
        public void DiscoveryPlaysOneLevelAndShowsTheDiscoverPanel()
        {
            // Index 1 is level two. Discovery ends after this single level instead of advancing.
            Play(GameMode.Discovery, 1);
            Time.timeScale = 4f;
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("DiscoverEndgamePanel") != null, 10));

            Assert.Same(LevelManager.Instance.Levels[1], LevelManager.Instance.CurrentLevel);
            Assert.Null(EngineHost.FindActive("CompeteEndgamePanel"));
            Assert.Equal(36, Scorer.GetScore());
            // The Discovery panel's map button takes the player back to the Map scene.
            Click("DiscoverMapButton");
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 5));
        }

        [Fact]
        public void JumpsOnlyWhenGroundedAndNotTwiceWithinTheCooldown()
        {
            // Uses Load instead of Play, so the first space press lands before any frame exists.
            Load(GameMode.Competition);
            EngineHost.PressKey(KeyCode.Space);
            EngineHost.Step();
            Assert.Null(Transitioner.CurrentFrame);
            // With no frame there is no shaped ground under the player, so the press gives no
            // upward velocity.
            Assert.Equal(0f, JumpVelocity);

            // The ground takes its shape with the first frame, and the player stands on it.
            Assert.True(EngineHost.RunUntil(() => Transitioner.CurrentFrame != null, 10));
            EngineHost.PressKey(KeyCode.Space);
            EngineHost.Step();
            var jump = JumpVelocity;
            Assert.True(jump > 0f);

            EngineHost.PressKey(KeyCode.Space);
            EngineHost.Step();
            // A second press one step later leaves the velocity unchanged because the cooldown
            // still blocks it.
            Assert.Equal(jump, JumpVelocity);

            // After 0.3 s the cooldown no longer blocks a press, and the velocity is expected to
            // be exactly twice the first jump's.
            EngineHost.Run(0.3f);
            EngineHost.PressKey(KeyCode.Space);
            EngineHost.Step();
            Assert.Equal(2 * jump, JumpVelocity);
        }

        [Fact]
        public void EnemyContactCostsOneHealthExceptInDiscoveryAndThreeEndTheRun()
        {
            // In Discovery, the enemy contact destroys the enemy but health stays at 3.
            Play(GameMode.Discovery);
            Hit(Player);
            Assert.Equal(3, Damageable.Health);

            // The second Play boots Map again in Competition, which starts the player with three
            // icons.
            Play(GameMode.Competition);
            Assert.Equal(3, HealthIcons);
            Hit(Player);
            Assert.Equal(2, Damageable.Health);
            Assert.Equal(2, HealthIcons);
            Assert.NotNull(EngineHost.FindActive("LostHealth(Clone)"));
            // Asked to fade in again part way through its 0.5 s fade-out, the mark comes back
            // fully, not to the alpha it had dimmed to.
            var lost = EngineHost.FindActive("LostHealth(Clone)");
            lost.GetComponent<FadeAnimation>().PlayFadeOut();
            EngineHost.Run(0.2f);
            lost.GetComponent<FadeAnimation>().PlayFadeIn();
            Assert.True(EngineHost.RunUntil(() => lost.GetComponent<Image>().color.a > 0.8f, 1));

            // Two more hits take health from 2 to 0, which removes every icon and ends the run.
            Hit(Player);
            Hit(Player);
            Assert.Equal(0, HealthIcons);
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("CompeteEndgamePanel") != null, 2));
            // The transitioner may already have finished when the panel appears; if not, it gets
            // one more second.
            Assert.True(Transitioner.HasFinished || EngineHost.RunUntil(() => Transitioner.HasFinished, 1));
        }

        [Fact]
        public void KillAddsTheConfiguredPoints()
        {
            Play(GameMode.Competition);
            var enemy = NextEnemy();
            // The kill scorer sits on the same Scoring object and counts only kills, so after one
            // kill it holds one enemy's points.
            var killed = EngineHost.FindActive("Scoring").GetComponent<KilledEnemyLevelScorer>();

            // Contact with the feet object, not the body, counts as a kill. The points and the
            // floating "+points" text are applied at once, before any Step, and health is not
            // touched.
            EngineHost.Collide(EngineHost.FindActive("PlayerFeet"), enemy);
            Assert.Equal(ScoringManager.Instance.PointsPerKilledEnemy, killed.GetScore());
            Assert.Equal("+" + ScoringManager.Instance.PointsPerKilledEnemy, Text("EnemyKilledScoreText(Clone)"));
            Assert.Equal(3, Damageable.Health);
            // The enemy object itself is gone only after the next step.
            EngineHost.Step();
            Assert.True(enemy == null);
        }

        [Fact]
        public void HealByPickupAndByTrigger()
        {
            // A spawn rate of 0, which the inspector allows, spawns on every level change as 1 does.
            Load(GameMode.Competition);
            // Changed by field name after Load but before the first frame, so the new rate is
            // already in place when play begins.
            SceneKit.Set(EngineHost.FindActive("PickupSpawner").GetComponent<SimpleSpawner>(), "spawnRate", 0);
            Assert.True(EngineHost.RunUntil(() => Transitioner.CurrentFrame != null, 10));
            // One point of damage first, so the pickup has something to restore.
            Hit(Player);
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("HealPickup(Clone)") != null, 5));
            var pickup = EngineHost.FindActive("HealPickup(Clone)");
            // The pickup heals through a trigger contact; the box below heals through a collision.
            EngineHost.Trigger(Player, pickup);
            EngineHost.Step();
            Assert.Equal(3, Damageable.Health);
            Assert.Equal(3, HealthIcons);
            Assert.True(pickup == null);

            Hit(Player);
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("HealBox(Clone)") != null, 5));
            var box = EngineHost.FindActive("HealBox(Clone)");
            EngineHost.Step(); // its Start, before any contact
            EngineHost.Collide(Player, box);
            EngineHost.Step();
            Assert.Equal(3, Damageable.Health);
            // The box is destroyed on collision, just as the pickup was on the trigger.
            Assert.True(box == null);
        }

        [Fact]
        public void PauseStopsFramesAndInput()
        {
            Play(GameMode.Competition);
            var toggle = EngineHost.FindActive("PauseToggle");
            // Setting isOn fires the toggle's onValueChanged listeners, which pause the game and
            // swap the icon.
            toggle.GetComponent<Toggle>().isOn = true;
            // The finally block unpauses even if an assertion throws, so the game is not left
            // paused.
            try
            {
                // One step lets the pause take effect before the frame and distance are sampled.
                EngineHost.Step();
                var frame = Transitioner.CurrentFrame;
                var distance = Text("DistanceText");
                Assert.Equal("play_icon", toggle.GetComponent<Image>().sprite.name);
                EngineHost.Run(0.5f);
                EngineHost.PressKey(KeyCode.Space);
                EngineHost.Step();
                Assert.Same(frame, Transitioner.CurrentFrame);
                Assert.Equal(distance, Text("DistanceText"));
                Assert.Equal(0f, JumpVelocity);
            }
            finally
            {
                toggle.GetComponent<Toggle>().isOn = false;
            }
            // Unpausing restores the pause icon, and space produces a jump again.
            Assert.Equal("pause_icon", toggle.GetComponent<Image>().sprite.name);
            EngineHost.PressKey(KeyCode.Space);
            EngineHost.Step();
            Assert.True(JumpVelocity > 0f);
        }

        [Fact]
        public async Task SaveAndExitPostsTheScoreAndReachesTheMapAfterAFailedUpload()
        {
            Play(GameMode.Competition);
            Time.timeScale = 4f;
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("CompeteEndgamePanel") != null, 10));
            // The save button is not active at the moment the panel first appears.
            Assert.Null(EngineHost.FindActive("SaveExitButton"));

            // The server refuses a blank player name: the button comes back for a retry.
            var player = EngineHost.FindActive("PlayerNameInput").GetComponent<TMP_InputField>();
            player.text = " ";
            Click("SaveExitButton");
            // The status text changes as soon as the button is clicked, before the server answers.
            Assert.Equal("Uploading score...", Text("ProgressText"));
            Assert.True(EngineHost.RunUntil(() => EngineHost.FindActive("SaveExitButton") != null, 5));
            Assert.Equal("Could not upload the data. Try again...", Text("ProgressText"));

            // Unreachable server: the same retry at once.
            WebAPIController.Instance.ConnectionStatus = false;
            // With the connection flag false, the click fails in the same frame: the button and
            // the error text are back without any waiting.
            Click("SaveExitButton");
            Assert.NotNull(EngineHost.FindActive("SaveExitButton"));
            Assert.Equal("Could not upload the data. Try again...", Text("ProgressText"));
            // Restored so the next click goes to the server.
            WebAPIController.Instance.ConnectionStatus = true;

            // A unique name per run keeps the lookup below from matching scores that other runs
            // posted to the same server.
            var name = "runner-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            player.text = name;
            EngineHost.FindActive("CompanyNameInput").GetComponent<TMP_InputField>().text = "Harbour Co";
            Click("SaveExitButton");
            Assert.True(EngineHost.RunUntil(() => Scenes.Active == "Map", 5));

            using var http = new HttpClient();
            // StartServer supplies the base URL; the API path is appended to it directly.
            var ranking = await http.GetStringAsync($"{GameFixture.StartServer()}api/v1/scores/player/?player={name}");
            Assert.Contains($"\"player\":\"{name}\"", ranking);
            // 76 is the two-level Competition total, 40 + 36.
            Assert.Contains("\"score\":76", ranking);
        }
    }
}
