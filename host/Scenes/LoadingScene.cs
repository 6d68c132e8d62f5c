using System.Collections.Generic;
using TMPro;
using UIElements.LoadingScreen;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Loading: the download screen. A backdrop cycling its loading textures, the progress panel
    /// (working text and slider) and the mobile-data warning whose button confirms the download.
    /// </summary>
    public static class LoadingScene
    {
        public static void Build()
        {
            var canvas = SceneKit.Obj("Canvas");
            var backdrop = SceneKit.Add<RawImage>(SceneKit.Obj("LoadingBackdrop", canvas));
            var loadingTextures = new List<Texture2D>
            {
                new Texture2D { name = "loading_1" },
                new Texture2D { name = "loading_2" },
                new Texture2D { name = "loading_3" }
            };
            // The first texture shows until the panel starts cycling them.
            backdrop.texture = loadingTextures[0];

            var progressPanel = SceneKit.Obj("ProgressPanel", canvas);
            var workingText = SceneKit.Add<TextMeshProUGUI>(SceneKit.Obj("WorkingText", progressPanel));
            workingText.text = "Loading...";
            var slider = SceneKit.Add<Slider>(SceneKit.Obj("ProgressSlider", progressPanel));

            var warnPanel = SceneKit.Obj("WarnPanel", canvas);
            SceneKit.Add<TextMeshProUGUI>(SceneKit.Obj("WarnText", warnPanel)).text =
                "You are not on a Wi-Fi network. Downloading the levels may use your mobile data.";
            var continueButton = SceneKit.Add<Button>(SceneKit.Obj("ContinueButton", warnPanel));
            SceneKit.Add<TextMeshProUGUI>(SceneKit.Obj("ContinueText", continueButton.gameObject)).text = "Download";
            // Hidden until the panel shows the mobile-data warning.
            warnPanel.SetActive(false);

            var panel = SceneKit.Add<LoadingScreenPanel>(SceneKit.Obj("LoadingScreenPanel", canvas),
                ("mapSceneName", "Map"),
                ("progressPanel", progressPanel),
                ("warnPanel", warnPanel),
                ("workingText", workingText),
                ("slider", slider),
                ("loadingScreen", backdrop),
                ("loadingTextures", loadingTextures));
            // Wired after the panel exists because the listener is the panel's own method. The
            // Download button confirms the download.
            continueButton.onClick.AddListener(panel.DisableWarnAndDownload);
        }
    }
}
