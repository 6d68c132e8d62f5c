/*
 * Picker that always reports no next level by returning null.
 */
using UnityEngine;

namespace LevelManagement.LevelPicker {
    public class NoNextLevelLevelPicker : ILevelPicker {
        public Level GetNextLevel() {
            return null;
        }
    }
}
