using LevelManagement;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Menu_Scene.Buttons
{
    /// <summary>
    /// Base class for every level button in the map scene.
    /// </summary>
    public class BaseLevelButton : MonoBehaviour
    {
        [Header("Level")]
        [SerializeField]
        private Level level;
        public Level Level
        {
            get
            {
                return level;
            }
            protected set 
            { 
                level = value; 
            }
        }

        [Header("UI Components")]
        [SerializeField]
        private Button button;

        /// <summary>
        /// Logs in the editor when no Level is assigned.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (level == null)
            {
                Debug.LogError("No Level found in BaseLevelButton: " + name);
            }
        }

        /// <summary>
        /// Makes the button interactable on Awake, before Start runs.
        /// </summary>
        private void Awake()
        {
            SetAsReady(true);
        }

        protected virtual void Start()
        {
            // Needs the instance of the class that manages the scene change.
            // If it is not found, it is deactivated.
            if (LevelManager.Instance == null)
            {
                // The component is disabled, but SetButton below still runs.
                Debug.LogError("No instance of LevelManager found in SimpleLevelButtonWithText. Disabling component.");
                enabled = false;
            }

            SetButton(level);
        }

        /// <summary>
        /// Empty hook for subclasses that display level data on the button.
        /// </summary>
        protected virtual void SetButton(Level level)
        {

        }

        /// <summary>
        /// If the button is ready to use, it can be interactable, if not, it is not.
        /// </summary>
        /// <param name="val"> True for interactable, false for not interactable. </param>
        public virtual void SetAsReady(bool val)
        {
            button.interactable = val;
        }

        /// <summary>
        /// Goes to a new level in Discovery mode, as the discover panel does.
        /// </summary>
        public void PlayLevel()
        {
            // Needs LevelManager.Instance; Start disables the component but does not stop this
            // call.
            GameModeManager.Instance.SetGameMode(GameMode.Discovery);
            LevelManager.Instance.GoToLevel(level);
        }
    }
}
