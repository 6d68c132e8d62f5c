using System.Collections.Generic;
using Environment.ProgressEvents;
using Environment.ProgressEvents.TriggerDictionaries;
using Environment.ProgressEvents.Triggers;
using LevelManagement;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The Runner scene's trigger dictionaries, the assets a designer would make for the progress
    /// brokers: enemy difficulty over each level's frames, and the enemies each level brings.
    /// </summary>
    public static class RunnerData
    {
        /// <summary>
        /// Level 1 gets harder after its first half; level 2 is harder all through (0..0 covers the
        /// whole level).
        /// </summary>
        public static EnemyDifficultyTriggerDictionary EnemyDifficulty(IReadOnlyList<Level> levels)
        {
            var dictionary = SceneKit.Asset<EnemyDifficultyTriggerDictionary>(("triggerPair",
                new List<ProgressTriggerPair<EnemyDifficultyProgressTriggerEventArgs>>
                {
                    Pair(levels[0], 0, 19, Difficulty(1.5f, 3f, 150f, 400f)),
                    Pair(levels[0], 20, 39, Difficulty(1.2f, 2.5f, 200f, 500f)),
                    Pair(levels[1], 0, 0, Difficulty(1f, 2f, 250f, 600f)),
                }));
            dictionary.name = "Enemy Difficulty Trigger Dict";
            return dictionary;
        }

        /// <summary>
        /// Level 1 brings the left enemy only; level 2 both. No game component listens to this
        /// broker, so both spawners still run in every level.
        /// </summary>
        public static EnemyProgressTriggerDictionary EnemyProgress(IReadOnlyList<Level> levels, GameObject left, GameObject right)
        {
            var dictionary = SceneKit.Asset<EnemyProgressTriggerDictionary>(("triggerPair",
                new List<ProgressTriggerPair<EnemyProgressTriggerEventArgs>>
                {
                    Pair(levels[0], 0, 0, new EnemyProgressTriggerEventArgs { enemies = new List<GameObject> { left } }),
                    Pair(levels[1], 0, 0, new EnemyProgressTriggerEventArgs { enemies = new List<GameObject> { left, right } }),
                }));
            dictionary.name = "Enemy Progress Trigger Dict";
            return dictionary;
        }

        private static EnemyDifficultyProgressTriggerEventArgs Difficulty(float minAppear, float maxAppear, float leftSpeed, float rightSpeed)
        {
            return new EnemyDifficultyProgressTriggerEventArgs
            {
                minAppearTime = minAppear,
                maxAppearTime = maxAppear,
                leftSpeed = leftSpeed,
                rightSpeed = rightSpeed
            };
        }

        private static ProgressTriggerPair<T> Pair<T>(Level level, int initFrame, int endFrame, T trigger) where T : TriggerEvent
        {
            return new ProgressTriggerPair<T>
            {
                listenArgs = new List<ProgressListenArgs> { new ProgressListenArgs { level = level, initFrame = initFrame, endFrame = endFrame } },
                triggers = new List<T> { trigger }
            };
        }
    }
}
