/*
 * Derives game-wide level properties: each level's starting offset in one running frame count
 * across all levels, plus the total number of frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LevelManagement.PropertyComputers {
    class GameLevelPropertiesCalculator : IGameLevelPropertiesCalculator {
        public GameLevelProperties Compute(IEnumerable<Level> levels) {
            return new GameLevelProperties {
                LevelPKDict = ComputeLevelPKDict(levels),
                TotalFrames = ComputeTotalFrames(levels)
            };
        }

        Dictionary<Level, int> ComputeLevelPKDict(IEnumerable<Level> levels) {
            var result = new Dictionary<Level, int>();
            int count = 0;
            foreach(var level in levels) {
                // Each level maps to the sum of the frames of all levels before it. Example: frame
                // counts 10, 5 and 8 give offsets 0, 10 and 15, with a total of 23. A level listed
                // twice keeps its later offset.
                result[level] = count;
                count += level.FrameAssets.GetNumberOFItems();
            }
            return result;
        }

        int ComputeTotalFrames(IEnumerable<Level> levels) {
            // Enumerates the levels a second time and asks each frame source for its count again.
            return levels.Select(l => l.FrameAssets.GetNumberOFItems()).Sum();
        }
    }
}
