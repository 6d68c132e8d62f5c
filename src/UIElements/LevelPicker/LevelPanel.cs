/*
 * Shows one level from the level database at a time and lets the player step through the levels
 * and start the chosen one. Setting SelectedLevelIndex looks up the level, and setting
 * SelectedLevel fills the texts, background and extra icon and fades them in, so Start, Next and
 * Prev all go through these two setters. GoToLevel sets the Discovery game mode before asking
 * LevelManager to load the level.
 */
using LevelManagement;
using LevelManagement.LevelStory;
using System.Collections.ObjectModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Utils;

namespace UIElements.LevelPicker
{
    /// <summary>
    /// Panel that shows the complete info of a level.
    /// </summary>
    public class LevelPanel : MonoBehaviour
    {
        [SerializeField]
        [Header("Level Info Database")]
        private LevelStoryDataDB levelData;
        /// <summary>
        /// Index into levelData.Levels; Start overwrites whatever the inspector holds.
        /// </summary>
        [SerializeField]
        [Header("Selected Level Index")]
        private int selectedLevelIndex;
        [SerializeField]
        [Header("Selected Level")]
        private Level selectedLevel;
        [SerializeField]
        [Header("Level category text")]
        private TextMeshProUGUI categoryText;
        [SerializeField]
        [Header("Level Name Text")]
        private TextMeshProUGUI levelName;
        [Header("Level Location Text")]
        [SerializeField]
        private TextMeshProUGUI locationText;
        [SerializeField]
        [Header("Level Description Text")]
        private TextMeshProUGUI levelDescription;

        [SerializeField]
        [Header("Extra Icon")]
        private Image extraIcon;

        [SerializeField]
        [Header("Background Texture")]
        private RawImage textureBackground;

        private int SelectedLevelIndex
        {
            get => selectedLevelIndex;
            set
            {
                // Only a changed index reloads the level, which is why Start first sets the field
                // to -1.
                if (selectedLevelIndex == value) return;

                selectedLevelIndex = value;
                // Assumes the index lies within Levels; Next and Prev wrap it before assigning.
                SelectedLevel = levelData.Levels[value];
            }
        }

        private Level SelectedLevel
        {
            get => selectedLevel;
            set
            {
                // Two indexes holding the same Level do not refresh the panel.
                if (selectedLevel == value) return;

                selectedLevel = value;
                SetLevelInfo(value);
            }
        }

        public void Start()
        {
            // Writing the field directly skips the setter, so the next line always counts as a
            // change and fills the panel with the first level.
            selectedLevelIndex = -1;
            SelectedLevelIndex = 0;
        }

        public void Next()
        {
            ReadOnlyCollection<Level> levels = levelData.Levels;
            int newIndex = SelectedLevelIndex + 1;
            // Wraps past the end, e.g. with 3 levels index 2 becomes 0.
            if (newIndex > levels.Count - 1)
                newIndex = 0;

            // Cancels tweens on the panel's own GameObject before the new level is shown.
            LeanTween.cancel(gameObject);
            SelectedLevelIndex = newIndex;
        }

        public void Prev()
        {
            ReadOnlyCollection<Level> levels = levelData.Levels;
            int newIndex = SelectedLevelIndex - 1;
            // Wraps below zero, e.g. with 3 levels index 0 becomes 2.
            if (newIndex < 0)
                newIndex = levels.Count - 1;

            LeanTween.cancel(gameObject);
            SelectedLevelIndex = newIndex;
        }

        public void SetLevelInfo(Level level)
        {
            LevelDescriptionInfo info = levelData.GetLevelInfo(level);

            categoryText.SetText(info.category);
            levelName.SetText(info.levelName);
            locationText.SetText(info.location);
            levelDescription.SetText(info.description);

            Texture2D levelImage = info.levelImage;
            // With no image the background keeps the previous level's texture.
            if (levelImage != null)
                textureBackground.texture = levelImage;

            // Without an extra icon the image is hidden and its sprite cleared, so the fade below
            // skips it.
            Sprite extraIconSprite = info.extraIcon;
            if (extraIconSprite != null)
            {
                extraIcon.enabled = true;
                extraIcon.sprite = extraIconSprite;
            }
            else
            {
                extraIcon.enabled = false;
                extraIcon.sprite = null;
            }

            // Each element fades its alpha from 0 to 1 over one second after its content changes.
            LeanTweenExtensions.Alpha(categoryText, 1f, 0f, 1f);
            LeanTweenExtensions.Alpha(levelName, 1f, 0f, 1f);
            LeanTweenExtensions.Alpha(locationText, 1f, 0f, 1f);
            LeanTweenExtensions.Alpha(levelDescription, 1f, 0f, 1f);
            LeanTweenExtensions.Alpha(textureBackground, 1f, 0f, 1f);
            if (extraIcon.sprite != null)
                LeanTweenExtensions.Alpha(extraIcon, 1f, 0f, 1f);
        }

        public void GoToLevel()
        {
            if (LevelManager.Instance == null)
            {
                Debug.LogError(gameObject.name + " - No instance of LevelManager found");
                return;
            }
            if (GameModeManager.Instance == null)
            {
                Debug.LogError(gameObject.name + " - No instance of GameModeManager found");
                return;
            }

            // The game mode is set first, before the level load starts.
            GameModeManager.Instance.SetGameMode(GameMode.Discovery);
            LevelManager.Instance.GoToLevel(SelectedLevel);
        }

        public void ExitPanel()
        {
            gameObject.SetActive(false);
        }
    }
}
