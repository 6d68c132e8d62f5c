using System.Collections.Generic;
using System.Linq;
using Abstraction.ChainOfResponsability;
using AssetBundleControl;
using Assets.Scripts.UIElements.Menu_Scene.IntroPanel;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using Global.Environments;
using Inputs.HandlerCheckers;
using TMPro;
using UIElements.General.Common;
using UIElements.LevelPicker;
using UIElements.Menu_Scene.ButtonControllers;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.IntroPanel;
using UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel;
using UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel;
using UIElements.PlayerInfo;
using UIElements.Ranking;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The map (menu) scene: intro, level buttons with their name panels, looping backdrop, main
    /// buttons, discover panel, player profile, rankings, update and close buttons.
    /// </summary>
    public static class MapScene
    {
        /// <summary>Bundle read from StreamingAssets/&lt;build dir&gt;/ for the looping backdrop.</summary>
        public const string BackdropBundle = "menu/map_backdrop";

        /// <summary>
        /// The discover panel is built before the main buttons, which open it. The intro comes
        /// last, so as the canvas's last child it draws over everything else.
        /// </summary>
        public static void Build()
        {
            var canvas = SceneKit.Obj("MapCanvas");
            Backdrop(canvas);
            LevelButtons(canvas);
            var discoverPanel = DiscoverPanel(canvas);
            MainButtons(canvas, discoverPanel);
            PlayerInfo(canvas);
            Rankings(canvas);
            UpdateAndClose(canvas);
            Intro(canvas);
        }

        private static void Backdrop(GameObject canvas)
        {
            var backdrop = SceneKit.Obj("MapBackdrop", canvas);
            var source = SceneKit.Asset<LoopableAssetBundleImageSource>(
                ("assetBundleSubpath", BackdropBundle),
                ("assetLoadType", AssetLoadType.StreamingAssets));
            SceneKit.Add<SimpleOnStartAssetBundleTextureTransitionerControler>(backdrop,
                ("refreshRate", 12f),
                ("itemSource", source),
                ("image", SceneKit.Add<RawImage>(backdrop)));
        }

        private static void LevelButtons(GameObject canvas)
        {
            var parent = SceneKit.Obj("LevelButtons", canvas);
            var highlightables = new List<HighlightableLevelButton>();
            var reactives = new List<OnReactPointerEnterLevelButton>();
            var levels = GameData.Levels.ToList();
            // Buttons are named LevelButton1..N in the order of GameData.Levels.
            for (int i = 0; i < levels.Count; i++)
            {
                var level = levels[i];
                var go = SceneKit.Obj($"LevelButton{i + 1}", parent);
                var button = SceneKit.Add<Button>(go);
                SceneKit.Add<Image>(go);
                // Starts fully transparent (alpha 0).
                var highlight = Img($"LevelButton{i + 1}Highlight", go, new Color(1f, 1f, 1f, 0f));
                var label = SceneKit.Text($"LevelButton{i + 1}Name", go, "");
                var highlightable = SceneKit.Add<HighlightableLevelButton>(go,
                    ("level", level), ("button", button), ("highlightImage", highlight));
                reactives.Add(SceneKit.Add<OnReactPointerEnterLevelButton>(go,
                    ("level", level), ("button", button), ("baseButton", highlightable), ("highlightImage", highlight)));
                SceneKit.Add<SimpleLevelButtonWithText>(go, ("level", level), ("button", button), ("levelText", label));
                // A click plays the level through the highlightable component.
                button.onClick.AddListener(highlightable.PlayLevel);
                highlightables.Add(highlightable);
            }

            // Touch: a timed highlight with the name panel; pointer: the name panel on hover.
            var highlightPanel = SceneKit.Obj("LevelNamePanelHightlight", canvas);
            var highlightBackground = SceneKit.Obj("LevelNameBackgroundHighlight", highlightPanel);
            var highlightText = SceneKit.Obj("LevelNameTextHighlight", highlightPanel);
            var highlightLabel = SceneKit.Add<TextMeshProUGUI>(highlightText);
            // The panel is a chain of handlers, and its children receive the float argument in
            // list order.
            SceneKit.Add<LevelNamePanelHightlight>(highlightPanel, ("children", new List<MonoBaseHandlerArg<float>>
            {
                SceneKit.Add<LevelNameBackgroundHighlight>(highlightBackground, ("backgroundImage", SceneKit.Add<Image>(highlightBackground))),
                SceneKit.Add<LevelNameTextHighlight>(highlightText, ("levelNameText", highlightLabel)),
            }));

            var reactivePanel = SceneKit.Obj("LevelNamePanelReactive", canvas);
            var reactiveBackground = SceneKit.Obj("LevelNameBackgroundReactive", reactivePanel);
            var reactiveText = SceneKit.Obj("LevelNameTextReactive", reactivePanel);
            var reactiveLabel = SceneKit.Add<TextMeshProUGUI>(reactiveText);
            SceneKit.Add<LevelNamePanelReactive>(reactivePanel, ("children", new List<MonoBaseHandlerArg<bool>>
            {
                SceneKit.Add<LevelNameBackgroundReactive>(reactiveBackground, ("background", SceneKit.Add<Image>(reactiveBackground))),
                SceneKit.Add<LevelNameTextReactive>(reactiveText, ("levelText", reactiveLabel)),
            }));

            var controllers = SceneKit.Obj("LevelButtonControllers", canvas);
            // All timings are in seconds: 3 before the first highlight, 2 per highlight and 1
            // between highlights.
            var touchable = SceneKit.Add<HighlightableButtonController>(controllers,
                ("buttonsParent", parent.transform),
                ("levelButtons", highlightables.ToArray()),
                ("waitBetweenHighlights", 1f),
                ("levelNamePanel", highlightPanel.GetComponent<LevelNamePanelHightlight>()),
                ("levelNameText", highlightLabel),
                ("initialWaitTime", 3f),
                ("highlightDuration", 2f));
            var pointable = SceneKit.Add<OnPointerEnterButtonController>(controllers,
                ("buttonsParent", parent.transform),
                ("levelButtons", reactives.ToArray()),
                ("levelPanel", reactivePanel.GetComponent<LevelNamePanelReactive>()),
                ("text", reactiveLabel));
            // Both controllers are built. The picker is given both, with Pointable as the editor
            // environment.
            SceneKit.Add<ButtonBehaviorPicker>(controllers,
                ("editorEnvironment", BehaviorEnvironment.Pointable),
                ("touchableEnvironmentController", touchable),
                ("pointableEnvironmentController", pointable));
        }

        private static GameObject DiscoverPanel(GameObject canvas)
        {
            var panel = SceneKit.Obj("DiscoverPanel", canvas, false);
            var background = SceneKit.Add<RawImage>(SceneKit.Obj("DiscoverBackground", panel));
            var levelPanel = SceneKit.Add<LevelPanel>(panel,
                ("levelData", GameData.StoryDB),
                ("textureBackground", background),
                ("categoryText", SceneKit.Text("LevelCategoryText", panel, "")),
                ("levelName", SceneKit.Text("LevelNameText", panel, "")),
                ("locationText", SceneKit.Text("LevelLocationText", panel, "")),
                ("levelDescription", SceneKit.Text("LevelDescriptionText", panel, "")),
                ("extraIcon", Img("ExtraIcon", panel, Color.white)));
            Btn("NextButton", panel, levelPanel.Next);
            Btn("PrevButton", panel, levelPanel.Prev);
            Btn("PlayButton", panel, levelPanel.GoToLevel);
            Btn("ExitButton", panel, levelPanel.ExitPanel);
            // The checker watches the panel itself, so panel input is handled only while the panel
            // is active.
            var checker = SceneKit.Add<IsObjectActiveHandlerChecker>(panel, ("item", panel));
            SceneKit.Add<LevelPanelInputManager>(panel, ("handlerChecker", checker), ("panel", levelPanel));
            return panel;
        }

        private static void MainButtons(GameObject canvas, GameObject discoverPanel)
        {
            var go = SceneKit.Obj("MainButtonsPanel", canvas);
            var main = SceneKit.Add<MainButtonsPanel>(go, ("discoverPanel", discoverPanel));
            Btn("DiscoverButton", go, main.OpenDiscoverPanel);
            Btn("CompeteButton", go, main.StartCompetitionMode);
        }

        private static void PlayerInfo(GameObject canvas)
        {
            var go = SceneKit.Obj("PlayerInfo", canvas);
            var window = SceneKit.Obj("PlayerInfoPanel", go, false);
            var info = SceneKit.Add<PlayerInfoPanel>(go,
                ("panel", window),
                ("playerNameInputField", SceneKit.Add<TMP_InputField>(SceneKit.Obj("PlayerNameInput", window))),
                ("companyNameInputField", SceneKit.Add<TMP_InputField>(SceneKit.Obj("CompanyNameInput", window))));
            SceneKit.Add<PlayerInfoPanelController>(go, ("playerInfoPanel", info));
            Btn("SaveButton", window, info.SaveInfo);
            // Only hides the window; nothing is saved.
            Btn("CloseInfoButton", window, () => window.SetActive(false));
            Btn("ProfileButton", go, info.OpenPanel);
        }

        private static void Rankings(GameObject canvas)
        {
            var rankings = SceneKit.Obj("Rankings", canvas);

            // The row children Rank, Player, Company and Score are added to the prefab, so every
            // row made from it carries them.
            var playerItem = EngineHost.CreatePrefab("PlayerRankingItem");
            var playerPrefab = SceneKit.Add<PlayerRankingPanel>(playerItem,
                ("rankText", SceneKit.Text("Rank", playerItem, "")),
                ("playerNameText", SceneKit.Text("Player", playerItem, "")),
                ("companyNameText", SceneKit.Text("Company", playerItem, "")),
                ("scoreText", SceneKit.Text("Score", playerItem, "")));
            RankingView<PlayersRankingPanel, PlayerRankingPanel>("PlayersRanking", rankings, playerPrefab);

            var companyItem = EngineHost.CreatePrefab("CompanyRankingItem");
            var companyPrefab = SceneKit.Add<CompanyRankingPanel>(companyItem,
                ("rankText", SceneKit.Text("Rank", companyItem, "")),
                ("companyNameText", SceneKit.Text("Company", companyItem, "")),
                ("scoreText", SceneKit.Text("Score", companyItem, "")));
            RankingView<CompaniesRankingPanel, CompanyRankingPanel>("CompaniesRanking", rankings, companyPrefab);
        }

        /// <summary>
        /// A scroll view: the panel rect, its content and the load marker kept last in the content;
        /// a page of 5 loads while the marker is within the panel's reach.
        /// </summary>
        private static void RankingView<TView, TItem>(string name, GameObject parent, TItem prefab)
            where TView : Component where TItem : Component
        {
            var go = SceneKit.Obj(name, parent);
            var viewport = SceneKit.Obj(name + "Viewport", go);
            // The 600 x 400 viewport rect is the panel whose reach decides when the next page of 5
            // loads.
            var rect = viewport.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(600f, 400f);
            var content = SceneKit.Obj(name + "Content", viewport);
            var marker = SceneKit.Obj(name + "LoadMarker", content);
            SceneKit.Add<TView>(go,
                ("itemPrefab", prefab),
                ("panel", rect),
                ("loadTransform", marker.transform),
                ("contentTransform", content.transform),
                ("loadOffset", 0.25f),
                ("itemsPerLoad", 5));
        }

        private static void UpdateAndClose(GameObject canvas)
        {
            var go = SceneKit.Obj("UpdatePanel", canvas);
            var buttonObject = SceneKit.Obj("UpdateButton", go);
            var update = SceneKit.Add<UpdateButton>(go,
                ("button", buttonObject),
                ("text", SceneKit.Text("UpdateText", buttonObject, "Update available")));
            // The Button sits on the child object, while UpdateButton on the panel is given that
            // object.
            SceneKit.Add<Button>(buttonObject).onClick.AddListener(update.LaunchUpdate);

            var close = SceneKit.Obj("CloseButton", canvas);
            SceneKit.Add<Button>(close).onClick.AddListener(SceneKit.Add<CloseButton>(close).CloseGame);
        }

        private static void Intro(GameObject canvas)
        {
            var go = SceneKit.Obj("IntroPanel", canvas);
            var introCanvas = SceneKit.Obj("IntroCanvas", go);
            SceneKit.Add<BaseIntroPanel>(go,
                ("introDuration", 3f),
                ("fadeDuration", 1f),
                ("canvas", introCanvas),
                ("background", Img("IntroBackground", introCanvas, Color.black)),
                ("logo", Img("IntroLogo", introCanvas, Color.white)),
                ("titleText", SceneKit.Text("IntroTitle", introCanvas, "Runner")));
        }

        /// <summary>
        /// Adds a new child object holding an Image of the given color.
        /// </summary>
        private static Image Img(string name, GameObject parent, Color color)
        {
            var image = SceneKit.Add<Image>(SceneKit.Obj(name, parent));
            image.color = color;
            return image;
        }

        private static Button Btn(string name, GameObject parent, UnityAction onClick)
        {
            var button = SceneKit.Add<Button>(SceneKit.Obj(name, parent));
            button.onClick.AddListener(onClick);
            return button;
        }
    }
}
