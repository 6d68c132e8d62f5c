/*
 * Chooses the next-level strategy from the game mode given at construction. Discovery gets a
 * picker that never offers a next level; every other mode moves forward without wrapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LevelManagement.LevelPicker {
    public class LevelPickerFactory {

        private readonly GameMode gameMode;

        public LevelPickerFactory(GameMode gameMode) {
            this.gameMode = gameMode;
        }

        public ILevelPicker GetLevelPicker(IEnumerable<Level> levels, Level currentLevel) {
            if(gameMode == GameMode.Discovery) {
                // The level list and current level are ignored in this branch.
                return new NoNextLevelLevelPicker();
            } else {
                return new ForwardLevelPicker(levels, currentLevel);
            }
        }
    }
}
