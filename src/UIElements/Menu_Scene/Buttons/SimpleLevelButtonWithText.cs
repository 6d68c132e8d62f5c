using LevelManagement;
using TMPro;
using UnityEngine;

namespace UIElements.Menu_Scene.Buttons
{
    /// <summary>
    /// A simple level button with text
    /// </summary>
    public class SimpleLevelButtonWithText : BaseLevelButton
    {
        /// <summary>
        /// Text that represents the level's name
        /// </summary>
        [SerializeField]
        private TextMeshProUGUI levelText;
        protected TextMeshProUGUI LevelText { get => levelText; }

        /// <summary>
        /// Sets the inherited button state first, then writes the level's name into the assigned
        /// text; levelText must be set in the inspector.
        /// </summary>
        protected override void SetButton(Level level)
        {
            base.SetButton(level);
            levelText.text = level.LevelName;
        }
    }
}
