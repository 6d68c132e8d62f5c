/*
 * Asset database of per-level story entries (image, icon, name, category, location and
 * description), matched by Level reference. GetLevelInfo logs an error when a level has no entry;
 * TryGetLevelInfo stays silent and reports the result through its return value. When a level has
 * duplicate entries, both log an error and return the first one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace LevelManagement.LevelStory {
    [Serializable]
    public class LevelDescriptionInfo {
        public Level level;
        [Header("Level image")]
        public Texture2D levelImage;
        [Header("Extra Icon")]
        public Sprite extraIcon;
        [Header("Name")]
        [TextArea(1, 10)]
        public string levelName = string.Empty;
        [Header("Category")]
        public string category = string.Empty;
        [Header("Location")]
        public string location = string.Empty;
        [Header("Level description")]
        [TextArea(1, 20)]
        public string description = string.Empty;
    }

    [CreateAssetMenu(fileName = "New Storytelling DB", menuName = "ScriptableObjects/Storytelling DB")]
    public class LevelStoryDataDB : ScriptableObject {
        [SerializeField] private List<LevelDescriptionInfo> levelDescriptionInfo;

        public ReadOnlyCollection<Level> Levels {
            get {
                // Builds a new list on every read, in entry order, including any repeated levels.
                return levelDescriptionInfo.Select(x => x.level).ToList().AsReadOnly();
            }
        }

        LevelDescriptionInfo GetInfo(Level level, bool logErrors = true) {
            // Where is lazy, so Any, Count and First each run the filter over the entries again.
            var query = levelDescriptionInfo.Where(x => x.level == level);
            if(!query.Any()) {
                if(logErrors) {
                    Debug.LogError($"{name} - No se ha encontrado ninguna descripción para {level}");
                }
                return null;
            } else {
                if(query.Count() > 1) {
                    Debug.LogError($"{name} - Se han encontrado más de una entrada para {level}");
                }
                return query.First();
            }
        }

        public LevelDescriptionInfo GetLevelInfo(Level level) {
            return GetInfo(level, true);
        }

        public bool TryGetLevelInfo(Level level, out LevelDescriptionInfo info) {
            // Only the missing-entry error is suppressed; a duplicate entry is still logged.
            info = GetInfo(level, false);
            return info != null;
        }
    }
}
