/*
 * Persistent singleton that owns the level list and the current level and drives scene changes.
 * GoToLevel sets the level and then loads the level scene. GoToMap clears the level to null and
 * then loads the map scene. SetNextLevel only records a level. Every CurrentLevel assignment
 * raises OnLevelChanged, even when the value is unchanged. IsLoaded turns true in Awake, which
 * notifies only the listeners subscribed by then.
 */
using Abstraction;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LevelManagement {
    public class LevelManager : MonoBehaviour, ILoadable {
        
        public static LevelManager Instance { get; private set; }

        [SerializeField] private string mapSceneName;
        [SerializeField] private string levelSceneName;
        [SerializeField] private List<Level> levels = new List<Level>();
        public ReadOnlyCollection<Level> Levels {
            // Wraps the list anew on each read; the wrapper reflects later changes to the list.
            get { return levels.AsReadOnly(); }
        }

        private Level currentLevel;
        public Level CurrentLevel {
            get { return currentLevel; }
            private set {
                currentLevel = value;
                OnLevelChanged?.Invoke(this, value);
            }
        }
        public event EventHandler<Level> OnLevelChanged;

        private bool isLoaded;
        public bool IsLoaded {
            get { return isLoaded; }
            set {
                if (isLoaded == value)
                    return;
                isLoaded = value;
                if (isLoaded) {
                    OnLoaded?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler OnLoaded;

        private void OnValidate() {
            
        }

        void Awake() {
            if (Instance == null) {
                Instance = this;
                DontDestroyOnLoad(this);
                IsLoaded = true;
            } else {
                Debug.LogWarning("Ya hay una instancia de LevelManager");
                // The duplicate stays in the scene, disabled, with IsLoaded left false.
                enabled = false;
            }
        }

        public void SetNextLevel(Level level) {
            CurrentLevel = level;
        }

        public void GoToLevel(Level level) {
            // The level is set before loading, so listeners and the next scene already see it.
            CurrentLevel = level;
            SceneManager.LoadScene(levelSceneName);
        }

        public void GoToMap() {
            CurrentLevel = null;
            SceneManager.LoadScene(mapSceneName);
        }
    }
}
