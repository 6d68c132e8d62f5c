/*
 * Applies difficulty levels to enemy spawning and enemy speed. Start subscribes to the broker and
 * to every listed spawner. Each routed difficulty becomes CurrentDifficulty and its min and max
 * appear times are copied into all spawners. Each enemy spawned afterwards that has
 * ConstantRigidBodyVelocityEnemyMovement gets a speed from CurrentDifficulty chosen by its
 * direction. Spawns therefore use whatever difficulty was routed most recently.
 */
using Enemies.Movement;
using Enemies.Spawners;
using Environment.ProgressEvents.ProgressEventBrokers;
using Environment.ProgressEvents.Triggers;
using Physics.SpeedBehavior;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Enemies.EnemyManagers
{
    public class EnemyDifficultyManager : MonoBehaviour
    {
        [SerializeField, Header("Difficulty broker")]
        private EnemyDifficultyProgressEventBroker eventBroker;

        [SerializeField, Header("Enemy Spawners")]
		private List<EnemySpawner> spawners;

        [SerializeField, Header("Enable debug?")]
        private bool debug;

        private EnemyDifficultyProgressTriggerEventArgs CurrentDifficulty { get; set; }

        private void Start ()
		{
			eventBroker.RoutedEvent += (_, args) => SetDifficulty(args);
			foreach (EnemySpawner spawner in spawners)
			{
				// The event argument is the spawned GameObject.
				spawner.EnemySpawned += (_, args) => SetEnemyDifficulty(args);
			}
		}

        private void SetDifficulty(IList<EnemyDifficultyProgressTriggerEventArgs> args)
        {
            // An empty list keeps the previous difficulty. When there are several entries, only
            // the first is used, after a warning.
            if (args.Count == 0)
            {
                Debug.LogWarning(name + " - No trigger found in EnemyDifficultyManager");
                return;
            }
            else if (args.Count > 1)
            {
                Debug.LogWarning(name + " - More than one trigger found in EnemyDifficultyManager");
            }

            CurrentDifficulty = args.First();
            SetSpawnerTimes();
            //Debug
            if (Application.isEditor || Debug.isDebugBuild)
            {
                if (debug)
                {
                    Debug.Log($"New difficulty set: {CurrentDifficulty}");
                }
            }
        }

        private void SetEnemyDifficulty (GameObject obj)
        {
            if (obj.TryGetComponent(out ConstantRigidBodyVelocityEnemyMovement movement))
            {
                DisplacementDirection dir = movement.Direction;
                // Enemies moving right get leftSpeed and enemies moving left get rightSpeed. Only
                // the speed magnitude changes, because the movement took its sign in its own
                // Start.
                if (dir == DisplacementDirection.Right)
                {
                    movement.SetVelocity(CurrentDifficulty.leftSpeed);
                }
                else if (dir == DisplacementDirection.Left)
                {
                    movement.SetVelocity(CurrentDifficulty.rightSpeed);
                }
            }
        }

        private void SetSpawnerTimes ()
        {
            foreach (EnemySpawner spawner in spawners)
            {
                // Every listed spawner is overwritten with the same min and max times.
                spawner.MinSpawnTime = CurrentDifficulty.minAppearTime;
                spawner.MaxSpawnTime = CurrentDifficulty.maxAppearTime;
            }
        }
    }
}
