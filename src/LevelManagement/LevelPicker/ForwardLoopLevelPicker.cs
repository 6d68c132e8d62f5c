/*
 * Forward level picker that wraps around, returning the first level again after the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LevelManagement.LevelPicker {
    public class ForwardLoopLevelPicker : ILevelPicker {

        private readonly IEnumerable<Level> levels;
        private readonly Level currentLevel;

        public ForwardLoopLevelPicker(IEnumerable<Level> levels, Level currentLevel) {
            this.levels = levels;
            this.currentLevel = currentLevel;
        }

        public Level GetNextLevel() {
            if(currentLevel == null) {
                // First throws InvalidOperationException when the level sequence is empty.
                return levels.First();
            }

            var levelsList = levels.ToList();
            // Example: with levels A, B, C and C current, index 3 is not below Count 3, so A is
            // returned. A level missing from the list gives index 0, which is also A.
            var index = levelsList.IndexOf(currentLevel) + 1;
            if(index < levelsList.Count) {
                return levelsList[index];
            } else {
                return levels.First();
            }
        }
    }
}
