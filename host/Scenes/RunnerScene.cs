/*
 * Builds the Runner level's object graph in code. Each object and component comes from SceneKit,
 * and later components get references to earlier ones through named field values. Build goes in a
 * fixed order: backdrop and ground, endgame controller, image transitioner and its brokers, then
 * the player, enemies, power-ups, scoring, endgame conditions, best score, HUD, endgame panels and
 * camera. The transitioner is the hub: the backdrop layers, ground transitioner, brokers, frame
 * scorer, distance counter, level-end checker and GroundContact all take it. GroundContact listens
 * for the transitioner's first frame update and then calls EngineHost.Trigger once for the player
 * and the ground.
 */
using System.Collections.Generic;
using Animations;
using Assets.Scripts.Enemies.CollisionBehavior;
using Assets.Scripts.PowerUps.Spawning;
using Camera.Movement;
using Enemies;
using Enemies.CollisionBehavior;
using Enemies.EnemyManagers;
using Enemies.Movement;
using Enemies.Spawners;
using Environment.Controllers;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using Environment.Objects;
using Environment.ProgressEvents;
using Environment.ProgressEvents.ProgressEventBrokers;
using GameBehaviour.RunnerScene.Endgame;
using Inputs.HandlerCheckers;
using LevelManagement.DistanceCounters;
using Physics.Colliders;
using Physics.SpeedBehavior;
using Player.Input;
using Player.Lifetime;
using Player.Movement;
using PowerUps.Behavior;
using PowerUps.Triggers;
using Scoring.BestScorerRegister;
using Scoring.LevelScorerControllers;
using TMPro;
using UIElements.General.Animation;
using UIElements.Runner_Scene.DistanceTexts;
using UIElements.Runner_Scene.EndgamePanels;
using UIElements.Runner_Scene.HealthGUI;
using UIElements.Runner_Scene.ScoringTexts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils.Pooling;
using UnityCamera = UnityEngine.Camera;

namespace Host
{
    /// <summary>
    /// Runner: the level. Backdrop frames from the level's bundles with the ground collider, the
    /// player, enemies, power-ups, health, scoring, distance, the endgame panels, pause and camera.
    /// </summary>
    public static class RunnerScene
    {
        public static void Build()
        {
            // Backdrop: three layers of the level's frames, and the ground shaped by its physics layer.
            var backdrop = SceneKit.Obj("Backdrop");
            // The backdrop's 1920x1080 rect is the one CameraAutoAdjust receives at the end of
            // Build, so the camera is fitted to this size.
            backdrop.AddComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            // The three layers are handed to the transitioner below as its background, alpha mask
            // and alpha transitioners, in that order.
            var background = RawLayer("Background", backdrop);
            var alphaMask = RawLayer("AlphaMask", backdrop);
            var alpha = RawLayer("Alpha", backdrop);

            var ground = SceneKit.Obj("Ground");
            // The player's movement controller lists "Ground" as its only jumpable layer, so this
            // collider and CurveGround (also on "Ground") are what the player can jump from.
            ground.layer = LayerMask.NameToLayer("Ground");
            var polygon = SceneKit.Add<PolygonCollider2D>(ground);
            SceneKit.Add<GroundObject>(ground, ("col", polygon));
            // GroundObject and SpriteUpdatedCollider both get the same PolygonCollider2D, and the
            // physics sprite transitioner feeds that updater, so one collider is reshaped with
            // each backdrop frame.
            var spriteCollider = SceneKit.Add<SpriteUpdatedCollider>(ground, ("polygonCollider", polygon), ("tolerance", 0.05f));
            var physicsLayer = SceneKit.Add<PhysicsSpriteTransitioner>(ground, ("spriteUpdatedCollider", spriteCollider));

            var endgame = SceneKit.Obj("Endgame");
            // The controller is created before the transitioner because the transitioner takes it
            // as a field; its condition list is empty until SceneKit.Set fills it once the
            // checkers exist.
            var endgameController = SceneKit.Add<EndgameController>(endgame);

            var transitionerObject = SceneKit.Obj("Transitioner");
            // The transitioner is wired to every layer built above, so all of them must exist
            // before this call.
            var transitioner = SceneKit.Add<ImageTransitionerController>(transitionerObject,
                ("refreshRate", 10f),
                ("endgameController", endgameController),
                ("backgroundImageTransitioner", background),
                ("alphaMaskImageTransitioner", alphaMask),
                ("alphaImageTransitioner", alpha),
                ("physicsSpriteTransitioner", physicsLayer),
                ("debug", false));
            // The debugger and the difficulty broker sit on the transitioner's object and both
            // take the transitioner.
            SceneKit.Add<ProgressEventDebugger>(transitionerObject, ("debug", false), ("transitionController", transitioner));
            // RunnerData indexes levels[0] and levels[1], so GameData.Levels must hold at least
            // two levels or building this dictionary fails.
            var difficultyBroker = SceneKit.Add<EnemyDifficultyProgressEventBroker>(transitionerObject,
                ("transitioner", transitioner),
                ("triggerDictionary", RunnerData.EnemyDifficulty(GameData.Levels)));

            // The curved ground is a separate object with its own edge collider, built after the
            // main ground.
            CurveGround();

            // The dynamic parent of score texts and power-ups.
            var dynamic = SceneKit.Obj("--DYNAMIC--");

            // Player.
            var player = SceneKit.Obj("Player");
            // The player's layer matters to the enemies: DamagePlayerCollisionBehavior and
            // EnemyCollisionBehavior both include "Player" in their masks.
            player.layer = LayerMask.NameToLayer("Player");
            // The player starts at y -300, the same height as the enemy spawners and the first
            // curve points.
            player.transform.position = new Vector3(-600f, -300f, 0f);
            var body = SceneKit.Add<Rigidbody2D>(player);
            SceneKit.Add<PolygonCollider2D>(player);
            // Health starts at 3 and is capped at 3; HealthCounter, DamagedAnimation,
            // DamageableListener and the killed checker all read this same damageable.
            var damageable = SceneKit.Add<PlayerDamageable>(player, ("health", 3), ("maxHealth", 3));
            // The damageable is cast to BaseDamageable because that is the type the field takes;
            // the same cast is used wherever it is passed.
            var movement = SceneKit.Add<PlayerMovementController>(player,
                ("rigidBody", body),
                ("damageable", (BaseDamageable)damageable),
                ("jumpableLayerMasks", new[] { "Ground" }),
                ("jumpForce", 8f),
                ("jumpCooldown", 0.2f),
                ("enableDebugEvents", false));
            // The lock checker is handed to the input manager as its handler checker, so input
            // handling goes through it.
            var inputLock = SceneKit.Add<LockOnPauseCheckerInput>(player);
            var input = SceneKit.Add<PlayerMovementInputManager>(player,
                ("handlerChecker", inputLock),
                ("playerMovementController", movement));
            SceneKit.Add<BasePowerUpReceiver>(player);
            var animator = SceneKit.Add<Animator>(player);
            SceneKit.Add<DamagedAnimation>(player, ("damageable", (BaseDamageable)damageable), ("animator", animator));
            // Disabling the input manager on death stops further movement input; the endgame
            // listener below disables it too, so either path leaves input off.
            var onKilled = new UnityEvent();
            onKilled.AddListener(() => input.enabled = false);
            // onDamaged is given an empty event so the listener has a non-null event to raise.
            SceneKit.Add<DamageableListener>(player,
                ("damageable", (BaseDamageable)damageable),
                ("onDamaged", new UnityEvent<int>()),
                ("onKilled", onKilled));
            // The feet are a child 50 units below the player on their own layer: enemies score a
            // kill only through the "PlayerFeet" mask, while "Player" alone damages the player.
            var feet = SceneKit.Obj("PlayerFeet", player);
            feet.layer = LayerMask.NameToLayer("PlayerFeet");
            feet.transform.localPosition = new Vector3(0f, -50f, 0f);
            SceneKit.Add<PolygonCollider2D>(feet);
            // GroundContact lives on its own object and holds the transitioner, the player and the
            // ground for its one-time trigger.
            SceneKit.Add<GroundContact>(SceneKit.Obj("GroundContact"),
                ("transitioner", transitioner), ("body", player), ("ground", ground));

            // Enemies: a pool and spawner on each side; the difficulty broker sets their times and speeds.
            var scoreText = ScoreTextPrefab();
            // The left enemy moves right and the right enemy moves left, matching spawners placed
            // at x -1100 and x 1100.
            var enemyLeft = EnemyPrefab("EnemyLeft", DisplacementDirection.Right, scoreText);
            var enemyRight = EnemyPrefab("EnemyRight", DisplacementDirection.Left, scoreText);
            // This broker gets the enemy prefabs themselves; its return value is not kept.
            SceneKit.Add<EnemyProgressEventBroker>(transitionerObject,
                ("transitioner", transitioner),
                ("triggerDictionary", RunnerData.EnemyProgress(GameData.Levels, enemyLeft, enemyRight)));
            var enemies = SceneKit.Obj("Enemies");
            // The manager takes the difficulty broker and both spawners, listed left then right.
            SceneKit.Add<EnemyDifficultyManager>(enemies,
                ("eventBroker", difficultyBroker),
                ("spawners", new List<EnemySpawner>
                {
                    Spawner("Left", enemies, -1100f, enemyLeft),
                    Spawner("Right", enemies, 1100f, enemyRight)
                }),
                ("debug", false));

            // Power-ups: a heal pickup and a heal box, each spawned after every level change.
            var heal = SceneKit.Asset<HealPowerUpEvent>(("healPoints", 1));
            heal.name = "Heal PowerUp";
            var powerUps = SceneKit.Obj("PowerUps");
            var spawnPoint = SceneKit.Obj("PowerUpSpawnPoint", powerUps);
            // Both power-up spawners use this point, (300, -250), and put their spawns under the
            // dynamic object.
            spawnPoint.transform.position = new Vector3(300f, -250f, 0f);
            // The pickup's spawner uses delay 1 and the box's uses 2, with spawn rate 1 for both.
            PowerUpSpawner("PickupSpawner", powerUps, 1f, HealPickupPrefab(heal), spawnPoint, dynamic);
            PowerUpSpawner("BoxSpawner", powerUps, 2f, HealBoxPrefab(heal), spawnPoint, dynamic);

            // Scoring and distance.
            var scoring = SceneKit.Obj("Scoring");
            // The frame scorer follows the transitioner, the kill scorer stands alone, and the
            // merged scorer combines both; the merged one is what best score and the compete panel
            // read.
            var frameScorer = SceneKit.Add<FrameChangeLevelScorer>(scoring, ("imageTransitioner", transitioner));
            var killScorer = SceneKit.Add<KilledEnemyLevelScorer>(scoring);
            var levelScorer = SceneKit.Add<MergedLevelScorer>(scoring,
                ("levelScorers", new List<BaseMonoLevelScorer> { frameScorer, killScorer }));
            // The distance counter also follows the transitioner and is shared by the HUD text and
            // both endgame panels.
            var distance = SceneKit.Add<BaseDistanceCounterController>(SceneKit.Obj("DistanceCounter"),
                ("imageTransitioner", transitioner));

            // Endgame: the last frame or the player's death ends the run.
            var levelEnd = SceneKit.Add<LevelEndEndgameConditionChecker>(endgame, ("imageController", transitioner));
            var killed = SceneKit.Add<PlayerKilledConditionChecker>(endgame, ("playerDamage", (BaseDamageable)damageable));
            // The conditions are set only now, after both checkers exist, in the order level end
            // then player killed.
            SceneKit.Set(endgameController, "endgameConditions", new List<BaseMonoEndgameConditionChecker> { levelEnd, killed });

            var bestScore = SceneKit.Obj("BestScore");
            // The mixed register combines the player-prefs register and the database register; the
            // database one is given 30 for timeToUpdateBestScore.
            var prefsRegister = SceneKit.Add<PlayerPrefBestScorerRegister>(bestScore);
            var dbRegister = SceneKit.Add<DBBestScorerRegister>(bestScore, ("timeToUpdateBestScore", 30f));
            var mixedRegister = SceneKit.Add<MixedBestScoreRegister>(bestScore,
                ("playerPrefsBestScoreRegister", prefsRegister),
                ("dbBestScoreRegister", dbRegister));
            // The best score controller needs the endgame controller, the mixed register and the
            // merged scorer, and is passed on to the compete panel.
            var bestScoreController = SceneKit.Add<BaseBestScoreController>(bestScore,
                ("endgameController", (BaseEndgameController)endgameController),
                ("bestScoreRegister", (BaseBestScoreRegister)mixedRegister),
                ("levelScorer", levelScorer));

            // HUD: distance, health and the pause toggle.
            var hud = SceneKit.Obj("HUD");
            hud.AddComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            // The text object is created with this initial content, and BaseDistanceText gets both
            // the counter and that text.
            var distanceText = SceneKit.Text("DistanceText", hud, "PK+0,000");
            SceneKit.Add<BaseDistanceText>(distanceText.gameObject, ("distanceCounter", distance), ("text", distanceText));
            var icons = SceneKit.Obj("HealthIcons", hud);
            var lostHealthPoint = SceneKit.Obj("LostHealthPoint", hud);
            // HealthCounter puts icons from the icon prefab under HealthIcons and places the
            // lost-health prefab from the LostHealthPoint transform.
            SceneKit.Add<HealthCounter>(SceneKit.Obj("HealthCounter", hud),
                ("damageable", (BaseDamageable)damageable),
                ("parent", icons.transform),
                ("iconPrefab", HealthIconPrefab()),
                ("lostHealthObjectStartPoint", lostHealthPoint.transform),
                ("lostHealthObject", LostHealthPrefab()));
            // The pause toggle's object is kept so the endgame listener can hide it.
            var pause = PauseToggle(hud);

            var endListener = new UnityEvent();
            // When the game finishes, this deactivates the Enemies object with its spawners and
            // pools, hides the pause toggle and disables player input.
            endListener.AddListener(() =>
            {
                enemies.SetActive(false);
                pause.SetActive(false);
                input.enabled = false;
            });
            SceneKit.Add<EndgameListener>(SceneKit.Obj("EndgameListener"),
                ("endgameController", (BaseEndgameController)endgameController),
                ("onGameFinished", endListener));

            // Both endgame panels are built on the HUD and listen to the same controller; each
            // takes a GameMode value, Discovery here and Competition for the compete panel.
            DiscoverPanel(hud, endgameController, distance);
            CompetePanel(hud, endgameController, distance, levelScorer, bestScoreController);

            // Camera: follows the player across, fitted to the backdrop's width.
            var cameraObject = SceneKit.Obj("MainCamera");
            // The Camera component is added here and passed on to CameraAutoAdjust.
            var cam = SceneKit.Add<UnityCamera>(cameraObject);
            // With lockY true and yOffset 0, only the x axis is set to follow the player, with an
            // x offset of 600.
            SceneKit.Add<FollowTarget>(cameraObject,
                ("target", player.transform),
                ("xOffset", 600f),
                ("yOffset", 0f),
                ("lockX", false),
                ("lockY", true));
            SceneKit.Add<CameraAutoAdjust>(cameraObject, ("cam", cam), ("rect", backdrop.GetComponent<RectTransform>()));
        }

        /// <summary>
        /// Creates a child holding a RawImage and a RawImageTransitioner that points at that image,
        /// and returns the transitioner.
        /// </summary>
        private static RawImageTransitioner RawLayer(string name, GameObject parent)
        {
            var go = SceneKit.Obj(name, parent);
            var image = SceneKit.Add<RawImage>(go);
            return SceneKit.Add<RawImageTransitioner>(go, ("rawImage", image));
        }

        /// <summary>A slope whose points ease towards their targets: the gradient between two terraces.</summary>
        private static void CurveGround()
        {
            var curve = SceneKit.Obj("CurveGround");
            curve.layer = LayerMask.NameToLayer("Ground");
            var edge = SceneKit.Add<EdgeCollider2D>(curve);
            // Two arrays of three transforms: the curve's current points and the targets they ease
            // towards.
            var points = new Transform[3];
            var targets = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                points[i] = SceneKit.Obj("CurvePoint" + i, curve).transform;
                // Points sit 300 apart on a flat line: i = 0, 1, 2 gives x = 200, 500, 800, all at
                // y -300.
                points[i].position = new Vector3(200f + 300f * i, -300f, 0f);
                targets[i] = SceneKit.Obj("CurveTarget" + i, curve).transform;
                // Targets share the points' x but rise 40 per step: y = -300, -260, -220, which
                // makes the slope.
                targets[i].position = new Vector3(200f + 300f * i, -300f + 40f * i, 0f);
            }
            // The static collider gets the three points, the edge collider and an nCurvePoints of
            // 5.
            var staticCurve = SceneKit.Add<StaticCurveGroundCollider>(curve,
                ("nCurvePoints", 5),
                ("points", points),
                ("edgeCollider", edge));
            // The moving collider wraps the static one and gets the targets and a softness of 2.
            SceneKit.Add<MovingCurveGroundCollider>(curve,
                ("curveCollider", staticCurve),
                ("targetPoints", targets),
                ("softness", 2f));
        }

        /// <summary>
        /// Places a spawner at (x, -300) with a child pool built from the enemy prefab; the 1.5 and
        /// 3 spawn times equal level 1's first difficulty entry.
        /// </summary>
        private static EnemySpawner Spawner(string side, GameObject parent, float x, GameObject enemy)
        {
            var spawner = SceneKit.Obj("EnemySpawner" + side, parent);
            spawner.transform.position = new Vector3(x, -300f, 0f);
            var pool = SceneKit.Add<BaseItemPool>(SceneKit.Obj("EnemyPool" + side, spawner), ("prefab", enemy));
            return SceneKit.Add<EnemySpawner>(spawner,
                ("minSpawnTime", 1.5f),
                ("maxSpawnTime", 3f),
                ("pool", pool));
        }

        private static GameObject EnemyPrefab(string name, DisplacementDirection direction, EnemyKilledScoreText scoreText)
        {
            // EngineHost.CreatePrefab gives a prefab object that the pools and score logic are
            // then given.
            var enemy = EngineHost.CreatePrefab(name);
            enemy.layer = LayerMask.NameToLayer("Enemy");
            var body = SceneKit.Add<Rigidbody2D>(enemy);
            SceneKit.Add<PolygonCollider2D>(enemy);
            // The field name "rigibBody" is passed exactly as the component declares it; the
            // initial velocity of 150 equals the leftSpeed of level 1's first difficulty entry.
            SceneKit.Add<ConstantRigidBodyVelocityEnemyMovement>(enemy,
                ("rigibBody", body),
                ("initialVelocity", 150f),
                ("displacementDirection", direction));
            // Three collision behaviours use different masks: touching "Player" damages the
            // player, "Player" or "PlayerFeet" triggers the enemy's own behaviour, and only
            // "PlayerFeet" adds score.
            SceneKit.Add<DamagePlayerCollisionBehavior>(enemy, ("killCollisionMask", Mask("Player")));
            SceneKit.Add<EnemyCollisionBehavior>(enemy, ("killCollisionMask", Mask("Player", "PlayerFeet")));
            SceneKit.Add<AddScoreOnKilledByPlayerBehavior>(enemy,
                ("killCollisionMask", Mask("PlayerFeet")),
                ("scoreTextPrefab", scoreText));
            SceneKit.Add<EnemyCollisionConfig>(enemy);
            var renderer = SceneKit.Add<SpriteRenderer>(enemy);
            // Two sprites named after the prefab alternate every 0.15 seconds, in order, since
            // randomSprite is false.
            SceneKit.Add<SpriteTransitionAnimation>(enemy,
                ("sprites", new List<Sprite> { new Sprite { name = name + "_0" }, new Sprite { name = name + "_1" } }),
                ("animationStep", 0.15f),
                ("spriteRenderer", renderer),
                ("randomSprite", false));
            return enemy;
        }

        private static LayerMask Mask(params string[] layers)
        {
            // Combines the named layers into one bit mask.
            return LayerMask.GetMask(layers);
        }

        private static EnemyKilledScoreText ScoreTextPrefab()
        {
            // The score text prefab floats 40 units over 1 second, with its TextMeshProUGUI passed
            // as TMP_Text.
            var prefab = EngineHost.CreatePrefab("EnemyKilledScoreText");
            var text = SceneKit.Add<TextMeshProUGUI>(prefab);
            return SceneKit.Add<EnemyKilledScoreText>(prefab, ("text", (TMP_Text)text), ("duration", 1f), ("floatHeight", 40f));
        }

        private static void PowerUpSpawner(string name, GameObject parent, float delay, GameObject prefab, GameObject spawnPoint, GameObject dynamic)
        {
            // Each spawner gets a list holding just one prefab.
            SceneKit.Add<SimpleSpawner>(SceneKit.Obj(name, parent),
                ("spawnRate", 1),
                ("spawnDelay", delay),
                ("spawnPoint", spawnPoint.transform),
                ("powerUpPrefabs", new List<GameObject> { prefab }),
                ("parent", dynamic.transform));
        }

        /// <summary>Picked up when the player enters its trigger.</summary>
        private static GameObject HealPickupPrefab(PowerUpEffect heal)
        {
            var pickup = EngineHost.CreatePrefab("HealPickup");
            pickup.layer = LayerMask.NameToLayer("PowerUp");
            SceneKit.Add<PolygonCollider2D>(pickup);
            SceneKit.Add<SpriteRenderer>(pickup).sprite = new Sprite { name = "heal_pickup" };
            // Unlike the heal box, the pickup has no container or touch trigger, only the PowerUp
            // with its effect.
            SceneKit.Add<PowerUp>(pickup, ("powerUpEffect", heal));
            return pickup;
        }

        /// <summary>Opened when the player bumps into it: its trigger activates its container.</summary>
        private static GameObject HealBoxPrefab(PowerUpEffect heal)
        {
            var box = EngineHost.CreatePrefab("HealBox");
            box.layer = LayerMask.NameToLayer("PowerUp");
            SceneKit.Add<PolygonCollider2D>(box);
            SceneKit.Add<SpriteRenderer>(box).sprite = new Sprite { name = "heal_box" };
            var powerUp = SceneKit.Add<PowerUp>(box, ("powerUpEffect", heal));
            // The container wraps the PowerUp and has destroyOnTrigger set; the touch trigger is
            // given this container, cast to its base type.
            var container = SceneKit.Add<PowerUpObjectContainer>(box, ("powerUp", powerUp), ("destroyOnTrigger", true));
            SceneKit.Add<PlayerTouchedPowerUpTrigger>(box, ("powerUp", (BasePowerUpObjectContainer)container));
            return box;
        }

        private static GameObject HealthIconPrefab()
        {
            var icon = EngineHost.CreatePrefab("HealthPointIcon");
            // Each health icon is an Image with the health point sprite plus a HealthPointIcon.
            SceneKit.Add<Image>(icon).sprite = new Sprite { name = "health_point" };
            SceneKit.Add<HealthPointIcon>(icon);
            return icon;
        }

        /// <summary>
        /// A broken heart that fades in where health was lost, then fades out.
        /// </summary>
        private static GameObject LostHealthPrefab()
        {
            var lost = EngineHost.CreatePrefab("LostHealth");
            var image = SceneKit.Add<Image>(lost);
            image.sprite = new Sprite { name = "health_lost" };
            // The fade-in event is passed to FadeAnimation before its listener exists, because the
            // listener is a method of that same FadeAnimation.
            var onFadeIn = new UnityEvent();
            var fade = SceneKit.Add<FadeAnimation>(lost,
                ("parent", lost),
                ("graphs", new List<Graphic> { image }),
                ("fadeInDuration", 0.25f),
                ("fadeOutDuration", 0.5f),
                ("playOnEnable", true),
                ("disableOnFadeOut", true),
                ("onFadeInEvent", onFadeIn),
                ("onFadeOutEvent", new UnityEvent()));
            // Chaining fade-in to PlayFadeOut makes each appearance fade in over 0.25 s and then
            // out over 0.5 s, after which disableOnFadeOut turns the object off.
            onFadeIn.AddListener(fade.PlayFadeOut);
            return lost;
        }

        /// <summary>ChangeIconPauseToggle is internal to the game, so it is added by type name.</summary>
        private static GameObject PauseToggle(GameObject parent)
        {
            var go = SceneKit.Obj("PauseToggle", parent);
            var toggle = SceneKit.Add<Toggle>(go);
            var image = SceneKit.Add<Image>(go);
            var pauseIcon = new Sprite { name = "pause_icon" };
            // The image starts on the pause icon, which is the same sprite passed as pauseIcon.
            image.sprite = pauseIcon;
            SceneKit.AddInternal(go, "UIElements.General.PauseToggles.ChangeIconPauseToggle",
                ("toggle", toggle), ("image", image), ("pauseIcon", pauseIcon), ("playIcon", new Sprite { name = "play_icon" }));
            return go;
        }

        private static void DiscoverPanel(GameObject hud, EndgameController endgameController, BaseDistanceCounterController distance)
        {
            var holder = SceneKit.Obj("DiscoverEndgame", hud);
            // Unlike its holder, the panel object is created with false as the third argument to
            // SceneKit.Obj.
            var panel = SceneKit.Obj("DiscoverEndgamePanel", holder, false);
            var background = SceneKit.Add<Image>(panel);
            var distanceText = SceneKit.Text("DiscoverDistanceText", panel, "");
            var mapButton = ButtonObject("DiscoverMapButton", panel);
            // The panel texts show the distance; the panel itself gets them along with its
            // background, button image and fade-in time.
            var texts = SceneKit.Add<BaseEndgamePanelTexts>(holder,
                ("distanceCalculatorController", distance),
                ("distanceText", distanceText));
            var endgamePanel = SceneKit.Add<DiscoverEndgamePanel>(holder,
                ("endgameController", (BaseEndgameController)endgameController),
                ("panel", panel),
                ("gameMode", GameMode.Discovery),
                ("background", background),
                ("totalDistanceText", distanceText),
                ("buttonImage", mapButton.GetComponent<Image>()),
                ("endgamePanelTexts", texts),
                ("fadeInDuration", 1f));
            // The map button is wired after the panel exists, since GoToMap belongs to the panel.
            mapButton.onClick.AddListener(endgamePanel.GoToMap);
        }

        private static void CompetePanel(GameObject hud, EndgameController endgameController, BaseDistanceCounterController distance,
            MergedLevelScorer levelScorer, BaseBestScoreController bestScoreController)
        {
            var holder = SceneKit.Obj("CompeteEndgame", hud);
            var panel = SceneKit.Obj("CompeteEndgamePanel", holder, false);
            var background = SceneKit.Add<Image>(panel);
            var distanceText = SceneKit.Text("CompeteDistanceText", panel, "");
            var scoreText = SceneKit.Text("CompeteScoreText", panel, "");
            var bestScoreText = SceneKit.Text("BestScoreText", panel, "");
            var bestScoreReachedText = SceneKit.Text("BestScoreReachedText", panel, "New best score!");
            var playerName = InputField("PlayerNameInput", panel);
            var companyName = InputField("CompanyNameInput", panel);
            var progressText = SceneKit.Text("ProgressText", panel, "");
            // The progress text starts hidden.
            progressText.gameObject.SetActive(false);
            var saveButton = ButtonObject("SaveExitButton", panel);
            var mapButton = ButtonObject("CompeteMapButton", panel);

            var texts = SceneKit.Add<CompeteEndgamePanelTexts>(holder,
                ("distanceCalculatorController", distance),
                ("distanceText", distanceText),
                ("levelScorer", levelScorer),
                ("scoreText", scoreText));
            // The best-score texts handle both name inputs, the progress text and the save button.
            var bestScoreTexts = SceneKit.Add<EndgamePanelBestScoreTexts>(holder,
                ("bestScoreController", bestScoreController),
                ("bestScoreText", bestScoreText),
                ("bestScoreReachedText", bestScoreReachedText),
                ("playerNameInput", playerName),
                ("companyNameInput", companyName),
                ("progressText", progressText),
                ("exitButton", saveButton));
            var endgamePanel = SceneKit.Add<CompeteEndgamePanel>(holder,
                ("endgameController", (BaseEndgameController)endgameController),
                ("panel", panel),
                ("gameMode", GameMode.Competition),
                ("background", background),
                ("totalDistanceText", distanceText),
                ("buttonImage", mapButton.GetComponent<Image>()),
                ("endgamePanelTexts", (BaseEndgamePanelTexts)texts),
                ("fadeInDuration", 1f),
                ("totalScoreText", scoreText),
                ("bestScoreTexts", bestScoreTexts));

            // Any edit to either name field re-runs CheckExitButton; the new text itself is
            // ignored.
            playerName.onValueChanged.AddListener(_ => bestScoreTexts.CheckExitButton());
            companyName.onValueChanged.AddListener(_ => bestScoreTexts.CheckExitButton());
            // The save button calls SaveScoreAndExit and the map button calls the panel's GoToMap;
            // both are wired once their targets exist.
            saveButton.onClick.AddListener(bestScoreTexts.SaveScoreAndExit);
            mapButton.onClick.AddListener(endgamePanel.GoToMap);
        }

        private static TMP_InputField InputField(string name, GameObject parent)
        {
            return SceneKit.Add<TMP_InputField>(SceneKit.Obj(name, parent));
        }

        private static Button ButtonObject(string name, GameObject parent)
        {
            // Every button object also carries an Image, which the panels read back with
            // GetComponent<Image>() as their buttonImage.
            var go = SceneKit.Obj(name, parent);
            SceneKit.Add<Image>(go);
            return SceneKit.Add<Button>(go);
        }
    }

    /// <summary>
    /// The physics engine's part for the ground: the player stands on it, so its ground trigger
    /// contact arrives once the ground collider takes its first shape (the first backdrop frame).
    /// </summary>
    public class GroundContact : MonoBehaviour
    {
        /// <summary>
        /// The three fields are set by SceneKit in Build: the transitioner to watch, the player
        /// body and the ground object.
        /// </summary>
        [SerializeField] private ImageTransitionerController transitioner = null;
        [SerializeField] private GameObject body = null;
        [SerializeField] private GameObject ground = null;

        private void Start()
        {
            // Subscribing in Start means the contact waits for the transitioner's first
            // OnFrameUpdated after this point.
            transitioner.OnFrameUpdated += Touch;
        }

        private void OnDestroy()
        {
            // Removing a handler that Touch already removed leaves the event unchanged, so this is
            // harmless after the first frame.
            transitioner.OnFrameUpdated -= Touch;
        }

        private void Touch(object sender, Frame frame)
        {
            // The handler removes itself before triggering, so only the first frame update calls
            // EngineHost.Trigger for the body and the ground.
            transitioner.OnFrameUpdated -= Touch;
            EngineHost.Trigger(body, ground);
        }
    }
}
