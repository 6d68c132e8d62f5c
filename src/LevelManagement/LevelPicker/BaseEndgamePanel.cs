/*
 * Endgame panel for one game mode. Start hides it and subscribes to the endgame controller only if
 * GameModeManager's current mode matches the panel's mode. When the game finishes, the panel is
 * shown, its texts are refreshed, and a fade-in starts on the background, the distance text and
 * the button image. GoToMap is a button target that returns to the map scene.
 */
using Assets.Scripts.Utils;
using GameBehaviour.RunnerScene.Endgame;
using System;
using TMPro;
using UIElements.Runner_Scene.EndgamePanels;
using UnityEngine;
using UnityEngine.UI;

namespace LevelManagement.LevelPicker
{
    public class BaseEndgamePanel : MonoBehaviour {
        
        [Header("Endgame controller")]
        [SerializeField] private BaseEndgameController endgameController;

        [Header("Panel")]
        [SerializeField] private GameObject panel;

        [Header("GameMode")]
        [SerializeField] private GameMode gameMode;

        [Header("UI Components")]
        [SerializeField] private Image background;
        [SerializeField] private TextMeshProUGUI totalDistanceText;
        [SerializeField] private Image buttonImage;

        [SerializeField] private BaseEndgamePanelTexts endgamePanelTexts;

        [Header("Fade In Animation")]
        [SerializeField, Range(0, 5)] protected float fadeInDuration = 1.5f;

        protected virtual void Start() {
            SetStatus(false);
            // The mode is read once here, so a later mode change does not subscribe the panel.
            if(GameModeManager.Instance.GameMode == gameMode) {
                endgameController.OnGameFinished += HandleGameFinished;
            }
        }

        private void OnDestroy() {
            // Uses the same test as Start, so a panel that never subscribed does not try to
            // unsubscribe.
            if (GameModeManager.Instance.GameMode == gameMode) {
                endgameController.OnGameFinished -= HandleGameFinished;
            }
        }

        private void HandleGameFinished(object sender, EventArgs args) {
            SetStatus(true);
        }

        protected virtual void SetStatus(bool value) {
            panel.SetActive(value);
            if(value) {
                // Texts are refreshed before the fade starts, so the panel shows current values as
                // it appears.
                endgamePanelTexts.RefreshUI();
                StartFadeInAnimation();
            }
        }

        protected virtual void StartFadeInAnimation() {
            background.Alpha(fadeInDuration, 0, 1);
            totalDistanceText.Alpha(fadeInDuration, 0, 1);
            buttonImage.Alpha(fadeInDuration, 0, 1);
        }

        public void GoToMap() {
            LevelManager.Instance.GoToMap();
        }
    }
}
