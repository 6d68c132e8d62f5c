/*
 * Picks the level after the current one in list order. It returns the first level when there is no
 * current level and null after the last level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LevelManagement.LevelPicker {
    public class ForwardLevelPicker : ILevelPicker {

        private readonly IEnumerable<Level> levels;
        private readonly Level currentLevel;

        public ForwardLevelPicker(IEnumerable<Level> levels, Level currentLevel) {
            this.levels = levels;
            this.currentLevel = currentLevel;
        }

        public Level GetNextLevel() {
            if(currentLevel == null) {
                // First throws InvalidOperationException on an empty level sequence.
                return levels.First();
            }

            var levelsList = levels.ToList();
            // A current level missing from the list gives IndexOf −1, so index 0 returns the first
            // level. Example: with three levels and the third one current, index 3 equals Count,
            // so null is returned.
            var index = levelsList.IndexOf(currentLevel) + 1;
            if(index < levelsList.Count) {
                return levelsList[index];
            } else {
                return null;
            }
        }
    }
}
