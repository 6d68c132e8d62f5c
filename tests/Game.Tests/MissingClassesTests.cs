/*
 * Checks game components one at a time in small scenes built by hand, without booting the full
 * game. The Scene helper resets the engine, fixes the platform, points persistent data at a new
 * temp folder, names layer 8 "Player", then loads a scene whose build delegate creates the objects
 * and steps the frame that wakes them. Components are added with SceneKit and given private field
 * values by name. Tests then drive them with collisions, engine time or direct calls such as
 * EndGame, AddScore and StartLoading. Where a test needs the objects later, it captures them from
 * the build delegate into locals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AssetBundleControl;
using AssetBundleControl.AssetLoader;
using AssetBundleControl.LocalDownloads;
using Assets.Scripts.Physics.TerrainReaders;
using Enemies.CollisionBehavior;
using Enemies.Spawners;
using Environment.ImageSources;
using Environment.ImageSources.Sources;
using GameBehaviour.RunnerScene.Endgame;
using Host;
using LevelManagement;
using Physics.Gravity;
using Player.Lifetime;
using PowerUps.Behavior;
using PowerUps.Triggers;
using Scoring.BestScorerRegister;
using Scoring.LevelScorerControllers;
using Scoring.Managers;
using TMPro;
using UIElements.Runner_Scene.ScoringTexts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils.Pooling;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The classes and mends of the missing-classes issue, each through the game's own components
    /// in a small scene built here.
    /// </summary>
    public class MissingClassesTests
    {
        /// <summary>
        /// Every Scene names this layer "Player", so LayerMask.GetMask("Player") resolves to it and
        /// objects made by Player() count as the player.
        /// </summary>
        private const int PlayerLayer = 8;

        /// <summary>
        /// Builds a throwaway scene the way the host's builders do (lifecycle deferred until the
        /// builder returns) and runs the frame that wakes it.
        /// </summary>
        private static void Scene(Action build)
        {
            // Resetting first keeps the objects and singletons of an earlier scene or test from
            // leaking into this one.
            EngineHost.Reset();
            Application.platform = RuntimePlatform.WindowsPlayer;
            // Each scene gets a new temp folder as persistent data, so files written there by one
            // test never reach another.
            Application.persistentDataPath = Directory.CreateTempSubdirectory("classes").FullName;
            EngineHost.SetLayerName(PlayerLayer, "Player");
            EngineHost.RegisterScene("MissingClassesTest", build);
            SceneManager.LoadScene("MissingClassesTest");
            // Objects made in the build delegate only wake up during this stepped frame.
            EngineHost.Step();
        }

        private static GameObject Player()
        {
            var player = SceneKit.Obj("Player");
            player.layer = PlayerLayer;
            return player;
        }

        [Fact]
        public void SpawnerHandsOutPooledEnemiesAndReusesReleasedOnes()
        {
            // Equal minimum and maximum spawn times make the spawner fire every 0.05 seconds, so
            // the waits below are short and predictable.
            var spawned = new List<GameObject>();
            BaseItemPool pool = null;
            Scene(() =>
            {
                var prefab = EngineHost.CreatePrefab("Enemy");
                pool = SceneKit.Add<BaseItemPool>(SceneKit.Obj("Pool"), ("prefab", prefab));
                var spawnerObject = SceneKit.Obj("Spawner");
                spawnerObject.transform.position = new Vector3(5, 2, 0);
                var spawner = SceneKit.Add<EnemySpawner>(spawnerObject, ("minSpawnTime", 0.05f), ("maxSpawnTime", 0.05f), ("pool", pool));
                spawner.EnemySpawned += (_, enemy) => spawned.Add(enemy);
            });

            // With nothing released, two spawns must yield two separate active enemies, parented
            // to the pool and placed at the spawner's x of 5.
            Assert.True(EngineHost.RunUntil(() => spawned.Count == 2, 5));
            Assert.NotSame(spawned[0], spawned[1]);
            Assert.All(spawned, enemy =>
            {
                Assert.True(enemy.activeSelf);
                Assert.Same(pool.transform, enemy.transform.parent);
                Assert.Equal(5f, enemy.transform.position.x);
            });

            // Releasing deactivates the enemy at once, and the next spawn hands back that same
            // instance.
            pool.ReleaseObject(spawned[0]);
            Assert.False(spawned[0].activeSelf);
            Assert.True(EngineHost.RunUntil(() => spawned.Count == 3, 5));
            Assert.Same(spawned[0], spawned[2]);

            // A pooled enemy that was destroyed is never handed out again, even once released.
            pool.ReleaseObject(spawned[2]);
            UnityEngine.Object.Destroy(spawned[2]);
            // The pool must skip the destroyed entry. Unity's overloaded != treats a destroyed
            // object as null, and the ReferenceEquals check proves the fourth enemy is a new
            // instance.
            Assert.True(EngineHost.RunUntil(() => spawned.Count == 4, 5));
            Assert.True(spawned[3] != null);
            Assert.DoesNotContain(spawned.Take(3), enemy => ReferenceEquals(enemy, spawned[3]));
        }

        [Fact]
        public void KillAddsPointsAndFloatsAScoreText()
        {
            KilledEnemyLevelScorer scorer = null;
            GameObject enemy = null, player = null, dynamic = null;
            Scene(() =>
            {
                var levelManager = SceneKit.Add<LevelManager>(SceneKit.Obj("LevelManager"));
                SceneKit.Add<GameModeManager>(SceneKit.Obj("GameModeManager"), ("levelManager", levelManager));
                // Each kill is worth 50 points, and this same 50 is expected as the score and in
                // the floating "+50" text.
                SceneKit.Add<ScoringManager>(SceneKit.Obj("ScoringManager"), ("pointsPerKilledEnemy", 50));
                scorer = SceneKit.Add<KilledEnemyLevelScorer>(SceneKit.Obj("Scorer"));
                // The --DYNAMIC-- object is where the spawned score text is expected to be
                // parented.
                dynamic = SceneKit.Obj("--DYNAMIC--");

                var textPrefab = EngineHost.CreatePrefab("ScoreText");
                var text = textPrefab.AddComponent<TextMeshProUGUI>();
                SceneKit.Add<EnemyKilledScoreText>(textPrefab, ("text", text), ("duration", 0.3f));

                enemy = SceneKit.Obj("Enemy");
                // Only collisions with objects on the Player layer count as kills for this enemy.
                LayerMask killMask = LayerMask.GetMask("Player");
                SceneKit.Add<AddScoreOnKilledByPlayerBehavior>(enemy, ("killCollisionMask", killMask), ("scoreTextPrefab", textPrefab.GetComponent<EnemyKilledScoreText>()));
                player = Player();
            });
            EngineHost.Step();
            // The game mode is set only after the wake-up frame, once the GameModeManager is
            // running.
            GameModeManager.Instance.SetGameMode(GameMode.Competition);

            // A collision with the player both scores the kill and spawns one score text.
            EngineHost.Collide(enemy, player);

            Assert.Equal(50, scorer.GetScore());
            var scoreText = EngineHost.SceneObjects().Select(x => x.GetComponent<EnemyKilledScoreText>()).Single(x => x != null);
            Assert.Same(dynamic.transform, scoreText.transform.parent);
            Assert.Equal("+50", scoreText.GetComponent<TMP_Text>().text);
            // The text starts at y 10 and fades over its 0.3 second duration. At 0.15 seconds it
            // has risen and its alpha is partly faded, and it is gone within 2 seconds.
            Assert.Equal(10f, scoreText.transform.position.y);
            EngineHost.Run(0.15f);
            Assert.True(scoreText.transform.position.y > 10f);
            Assert.InRange(scoreText.GetComponent<TMP_Text>().color.a, 0.1f, 0.9f);
            Assert.True(EngineHost.RunUntil(() => scoreText == null, 2));
        }

        [Fact]
        public void PlayerTouchingATriggerHealsThroughTheContainer()
        {
            BaseDamageable health = null;
            GameObject player = null, trigger = null, other = null;
            Scene(() =>
            {
                player = Player();
                SceneKit.Add<BasePowerUpReceiver>(player);
                // The player starts at 1 of 3 health, so one heal of 1 point should give exactly
                // 2.
                health = SceneKit.Add<BaseDamageable>(player, ("health", 1), ("maxHealth", 3));

                trigger = SceneKit.Obj("HealTrigger");
                var heal = SceneKit.Asset<HealPowerUpEvent>(("healPoints", 1));
                var powerUp = SceneKit.Add<PowerUp>(trigger, ("powerUpEffect", heal));
                var container = SceneKit.Add<PowerUpObjectContainer>(trigger, ("powerUp", powerUp), ("destroyOnTrigger", true));
                SceneKit.Add<PlayerTouchedPowerUpTrigger>(trigger, ("powerUp", container));
                other = SceneKit.Obj("Rock");
            });
            EngineHost.Step();

            // A collision with an object that is not on the Player layer must not heal.
            EngineHost.Collide(trigger, other);
            Assert.Equal(1, health.Health);

            EngineHost.Collide(trigger, player);
            Assert.Equal(2, health.Health);
            // With destroyOnTrigger set, the trigger is destroyed after the touch, which takes
            // effect by the end of the next frame.
            EngineHost.Step();
            Assert.True(trigger == null);
        }

        [Fact]
        public void CsvTerrainInterpolatesBetweenRowsAndClampsOutside()
        {
            var file = Path.GetTempFileName();
            // The rows are out of time order and end with a blank line. The reader's results match
            // rows sorted by Time (1, 3, 5), and the blank line adds no point.
            File.WriteAllText(file, "Time,Z1,Z2,Z3,Z4\n3,20,2,0,-4\n1,10,1,0.5,-2\n5,0,0,0,0\n\n");

            var reader = CsvTerrainReader.InitFromFile(file);

            // At time 1.5 the point is a quarter of the way from time 1 to time 3: Z1 = 10 + 0.25
            // × (20 − 10) = 12.5, and Z3 = 0.5 + 0.25 × (0 − 0.5) = 0.375.
            Assert.Equal(new[] { 12.5f, 1.25f, 0.375f, -2.5f }, reader.GetTerrainPoints(1.5f));
            Assert.Equal(new[] { 20f, 2f, 0f, -4f }, reader.GetTerrainPoints(3f));
            // Times before the first row or after the last, such as 0 and 9, return that edge row
            // unchanged.
            Assert.Equal(new[] { 10f, 1f, 0.5f, -2f }, reader.GetTerrainPoints(0f));
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, reader.GetTerrainPoints(9f));
            File.Delete(file);
        }

        [Fact]
        public void CenterOfMassTunerMovesTheCenterToItsMarkerInACopy()
        {
            GameObject copy = null;
            Scene(() =>
            {
                var prefab = EngineHost.CreatePrefab("Tuned");
                var marker = SceneKit.Obj("Marker", prefab);
                marker.transform.localPosition = new Vector3(1, 2, 0);
                SceneKit.Add<CenterOfMassTuner>(prefab, ("centerOfMassMarker", marker.transform), ("rb", SceneKit.Add<Rigidbody2D>(prefab)));
                // The copy is instantiated inside the build, so its tuner wakes in the same frame,
                // with its marker and body references pointing into the copy.
                copy = UnityEngine.Object.Instantiate(prefab, null);
            });
            EngineHost.Step();
            // The center of mass must equal the marker's local position of (1, 2).
            Assert.Equal(new Vector2(1, 2), copy.GetComponent<Rigidbody2D>().centerOfMass);
        }

        [Fact]
        public void FinishedGameStoresOnlyANewBestScoreLocallyWhileOffline()
        {
            const string bestKey = "BEST_SCORE_PLAYER_PREF_NAME";
            EndgameController endgame = null;
            KilledEnemyLevelScorer scorer = null;
            Scene(() =>
            {
                // The connection uses a free port on which no server is started here, so web calls
                // made during the test cannot reach a server.
                var offline = new DataAccessLayer.Connection();
                SceneKit.Set(offline, "http", DataAccessLayer.HttpType.Http);
                SceneKit.Set(offline, "port", (uint)Net.FreePort());
                SceneKit.Add<DataAccessLayer.WebAPI.WebAPIController>(SceneKit.Obj("WebAPIController"), ("debugConnection", offline), ("prodConnection", offline));
                SceneKit.Add<Player.Info.PlayerInfoManager>(SceneKit.Obj("PlayerInfoManager")).SetPlayerName("Ana");
                SceneKit.Add<ScoringManager>(SceneKit.Obj("ScoringManager"));
                var scoring = SceneKit.Obj("Scoring");
                scorer = SceneKit.Add<KilledEnemyLevelScorer>(scoring);
                var merged = SceneKit.Add<MergedLevelScorer>(scoring, ("levelScorers", new List<BaseMonoLevelScorer> { scorer }));
                endgame = SceneKit.Add<EndgameController>(SceneKit.Obj("Endgame"), ("endgameConditions", new List<BaseMonoEndgameConditionChecker>()));
                var register = SceneKit.Add<MixedBestScoreRegister>(scoring,
                    ("playerPrefsBestScoreRegister", SceneKit.Add<PlayerPrefBestScorerRegister>(scoring)),
                    ("dbBestScoreRegister", SceneKit.Add<DBBestScorerRegister>(scoring)));
                SceneKit.Add<BaseBestScoreController>(scoring, ("endgameController", endgame), ("bestScoreRegister", register), ("levelScorer", merged));
            });
            EngineHost.Step();
            // A best that arrives after the scene started still counts.
            PlayerPrefs.SetInt(bestKey, 100);

            // A total of 60 is below the stored 100, so EndGame must leave the best unchanged.
            scorer.AddScore(60);
            endgame.EndGame();
            Assert.Equal(100, PlayerPrefs.GetInt(bestKey));

            // Clearing IsGameFinished lets EndGame run again. The scorer keeps its total, which
            // grows to 60 + 60 = 120 and beats 100.
            endgame.IsGameFinished = false;
            scorer.AddScore(60);
            endgame.EndGame();
            Assert.Equal(120, PlayerPrefs.GetInt(bestKey));

            // The database register alone, with no web API: a new best is dropped, not a crash.
            Scene(() =>
            {
                SceneKit.Add<ScoringManager>(SceneKit.Obj("ScoringManager"));
                var scoring = SceneKit.Obj("Scoring");
                scorer = SceneKit.Add<KilledEnemyLevelScorer>(scoring);
                var merged = SceneKit.Add<MergedLevelScorer>(scoring, ("levelScorers", new List<BaseMonoLevelScorer> { scorer }));
                endgame = SceneKit.Add<EndgameController>(SceneKit.Obj("Endgame"), ("endgameConditions", new List<BaseMonoEndgameConditionChecker>()));
                SceneKit.Add<BaseBestScoreController>(scoring, ("endgameController", endgame),
                    ("bestScoreRegister", SceneKit.Add<DBBestScorerRegister>(scoring)), ("levelScorer", merged));
            });
            EngineHost.Step();
            scorer.AddScore(60);
            endgame.EndGame();
            // The game must still count as finished even though the database register has no web
            // API to send to.
            Assert.True(endgame.IsGameFinished);
        }

        [Fact]
        public void LoadBreakYieldsItsBackupAssetWhileTheBundleReloadsAndTheLevelStillUnloads()
        {
            AssetBundleImageSource source = null;
            AssetBundleImageSource alpha = null;
            AssetBundleSpriteSource physics = null;
            AssetBundleFrameSource frames = null;
            var backup = new Texture2D { name = "backup" };
            Scene(() =>
            {
                // A "frames" bundle listing three asset names, with a matching manifest, is
                // written under persistent data in the Windows folder used for the platform the
                // Scene helper sets.
                var folder = Path.Combine(Application.persistentDataPath, "AssetsJuego", "StandaloneWindows64");
                Directory.CreateDirectory(folder);
                var names = new[] { "Assets/f1.png", "Assets/f2.png", "Assets/f3.png" };
                File.WriteAllLines(Path.Combine(folder, "frames"), names);
                File.WriteAllLines(Path.Combine(folder, "frames.manifest"), new[] { "Assets:" }.Concat(names.Select(x => "- " + x)));

                var managers = SceneKit.Obj("Managers");
                SceneKit.Add<AssetBundleLoaderFactory>(managers);
                SceneKit.Add<AuxAssetLoader>(managers);
                // DebugSettings is internal to the game; the loaders read it.
                SceneKit.AddInternal(managers, "GameBehaviour.GeneralDebug.DebugSettings");

                source = SceneKit.Asset<AssetBundleImageSource>(("assetBundleSubpath", "frames"), ("assetLoadType", AssetLoadType.PersistentPath));
                // A private load-break key is built by reflection and added to the source's
                // FrameLoadBreaks. From frame 1 on, the source yields the backup texture instead
                // of bundle assets.
                var keyType = typeof(AssetBundleItemSource<Texture2D>).GetNestedType("LoadBreakFrameKey", BindingFlags.NonPublic).MakeGenericType(typeof(Texture2D));
                var key = Activator.CreateInstance(keyType, true);
                SceneKit.Set(key, "frame", 1);
                SceneKit.Set(key, "backupAsset", backup);
                var breaks = (IList)typeof(AssetBundleItemSource<Texture2D>).GetField("FrameLoadBreaks", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(source);
                breaks.Add(key);
                // The alpha and physics layers load the same bundle, so unloading has to release
                // three sources that share one file.
                alpha = SceneKit.Asset<AssetBundleImageSource>(("assetBundleSubpath", "frames"), ("assetLoadType", AssetLoadType.PersistentPath));
                physics = SceneKit.Asset<AssetBundleSpriteSource>(("assetBundleSubpath", "frames"), ("assetLoadType", AssetLoadType.PersistentPath));
                frames = SceneKit.Asset<AssetBundleFrameSource>(("backgroundLayer", source), ("alphaLayer", alpha), ("physicsLayer", physics));
            });
            frames.StartLoading();
            // AllItemsLoaded is passed as the wait condition, so the wait ends as soon as every
            // layer reports loaded.
            Assert.True(EngineHost.RunUntil(frames.AllItemsLoaded, 5));

            var items = source.GetItems().ToList();

            Assert.Equal(3, items.Count);
            // Frame 0 comes from the bundle, while frames 1 and 2 are the backup object itself.
            Assert.True(items[0] != null && items[0] != backup);
            Assert.Same(backup, items[1]);
            Assert.Same(backup, items[2]);

            // The level ends while the background still reloads: every layer is released.
            frames.StartUnloading();
            // Half a second after unloading starts, none of the three layers may still report
            // itself loaded.
            EngineHost.Run(0.5f);
            Assert.False(source.IsLoaded || alpha.IsLoaded || physics.IsLoaded);
        }
    }
}
