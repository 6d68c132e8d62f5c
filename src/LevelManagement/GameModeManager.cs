/*
 * Persistent singleton holding the current GameMode. Start resets it to None and sets it back to
 * None whenever LevelManager reports a null level, as GoToMap does. SetGameMode changes the mode
 * from outside, and each actual change raises OnGameModeChanged.
 */
using System;
using UnityEngine;

namespace LevelManagement {
    public class GameModeManager : MonoBehaviour {
        public static GameModeManager Instance { get; private set; }

        [Header("Level Manager")]
        [SerializeField] private LevelManager levelManager;

        [SerializeField] private GameMode gameMode;
        public GameMode GameMode {
            get { return gameMode; }
            private set {
                if (value == gameMode)
                    return;
                gameMode = value;
                OnGameModeChanged?.Invoke(this, gameMode);
            }
        }
        public event EventHandler<GameMode> OnGameModeChanged;

        [SerializeField] private bool debug;

        void Awake() {
            if (Instance == null) {
                Instance = this;
                DontDestroyOnLoad(this);
            } else {
                // A disabled duplicate gets no Start call, so it never subscribes to level
                // changes.
                Debug.LogWarning(gameObject.name + " -- There's already an instance of GameModeManager");
                enabled = false;
            }
        }

        private void Start() {
            // Replaces the inspector value; the event fires only if that value was not already
            // None.
            GameMode = global::GameMode.None;
            levelManager.OnLevelChanged += (_, level) => {
                if (level == null) {
                    GameMode = global::GameMode.None;
                }
            };
        }

        public void SetGameMode(GameMode gameMode) {
            GameMode = gameMode;
            if (debug)
                Debug.Log(string.Format("Game mode changed to {0}", gameMode));
        }
    }
}
