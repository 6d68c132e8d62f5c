/*
 * Persistent singleton that builds GameLevelProperties from LevelManager's level list once the
 * asset download manager reports a successful download. Until that happens, GameLevelProperties
 * stays null.
 */
using UnityEngine;

namespace LevelManagement {
    class GameLevelPropertiesManager : MonoBehaviour {
        public static GameLevelPropertiesManager Instance { get; private set; }
        public GameLevelProperties GameLevelProperties { get; private set; }

        private void Awake() {
            if (Instance == null) {
                Instance = this;
                // Given a component, DontDestroyOnLoad keeps its whole GameObject across scene
                // loads.
                DontDestroyOnLoad(this);
            } else {
                Debug.LogWarning("Ya hay una instancia de GameLevelPropertiesManager");
                Destroy(gameObject);
            }
        }

        private void Start() {
            // If the download manager does not exist yet at Start, the properties are never
            // computed.
            if (AssetBundleControl.LocalDownloads.AssetDownloadManager.Instance == null) {
                Debug.LogError(name + " - Not found an instance of AssetDownloadManager");
                return;
            }
            // The handler is never removed, so every successful download result recomputes the
            // properties.
            AssetBundleControl.LocalDownloads.AssetDownloadManager.Instance.OnDownloadResult += 
                (_, result) => {
                // A failed result leaves the previous properties in place.
                if (result) {
                    ComputeProperties();
                }
            };
        }

        private void ComputeProperties() {
            var calculator = new PropertyComputers.GameLevelPropertiesCalculator();
            var levels = LevelManager.Instance.Levels;
            GameLevelProperties = calculator.Compute(levels);
        }
        
    }
}
