using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.PowerUps.Spawning
{
  /// <summary>
  /// Spawns one randomly chosen power-up every spawnRate level changes, spawnDelay seconds after
  /// the change that triggers it.
  /// </summary>
  public class SimpleSpawner : MonoBehaviour
  {
        // The amount of levels that need to pass from the previous spawning to spawn again
        [SerializeField] [Range(0, 10)] [Header("Spawn Rate (Levels per object)")] private int spawnRate = 2;

        [SerializeField] [Header("Spawn Delay")]
        private float spawnDelay = 5f;

        [SerializeField] [Header("Spawn Point")]
        private Transform spawnPoint;

        [SerializeField] [Header("Prefabs")]
        private List<GameObject> powerUpPrefabs;

        [SerializeField] [Header("Parent")] 
        private Transform parent;

        // Internal level counter to determine when to spawn powerups
        private int levelCounter = 0;

        private void Start()
        {
            global::LevelManagement.LevelManager.Instance.OnLevelChanged += IncrementLevelCounter;
        }

        private void OnDestroy()
        {
            // The level manager may already be gone when this object is destroyed, so only
            // unsubscribe if it still exists.
            if (global::LevelManagement.LevelManager.Instance != null)
            {
                global::LevelManagement.LevelManager.Instance.OnLevelChanged -= IncrementLevelCounter;
            }
            // Cancels any delayed spawn that is still pending.
            StopAllCoroutines();
        }

        // Increments the level counter and checks if it's time to spawn
        private void IncrementLevelCounter(object sender , global::LevelManagement.Level level)
        {
            levelCounter++;
            // With spawnRate 2, a spawn starts on the 2nd, 4th, 6th level change, and so on; with 0,
            // as with 1, on every level change.
            if (levelCounter % Mathf.Max(spawnRate, 1) == 0)
            {
                StartCoroutine(SpawnPowerUpAfterDelay());
            }
        }

        // Coroutine to spawn a powerup after a delay
        private System.Collections.IEnumerator SpawnPowerUpAfterDelay()
        {
            yield return new WaitForSeconds(spawnDelay);

            // With an empty prefab list the delay still runs but nothing is spawned.
            if (powerUpPrefabs.Count > 0)
            {
                // The int overload excludes the upper bound, so the index is always valid.
                int randomIndex = Random.Range(0, powerUpPrefabs.Count);
                Instantiate(powerUpPrefabs[randomIndex], spawnPoint.position, Quaternion.identity , parent);
            }
        }
    }
}
