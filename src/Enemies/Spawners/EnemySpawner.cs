/*
 * Spawns pooled enemies at this object's position and rotation after a random delay between the
 * minimum and maximum spawn times, and draws a new delay after each spawn. The countdown runs in
 * Update on scaled frame time. Each enemy is placed and activated before the base class event
 * reports it.
 */
namespace Enemies.Spawners
{
    using UnityEngine;
    using Utils.Pooling;

    public class EnemySpawner : BaseEnemySpawner, IEnemySpawner
    {
        [SerializeField, Range(0, 100)]
        private float minSpawnTime = 5;

        [SerializeField, Range(0, 100)]
        private float maxSpawnTime = 15;

        [SerializeField]
        BaseItemPool pool;

        private float timer;

        public float MinSpawnTime { get => this.minSpawnTime; set => this.minSpawnTime = value; }
        public float MaxSpawnTime { get => this.maxSpawnTime; set => this.maxSpawnTime = value; }
        private void OnValidate()
        {
            if (this.minSpawnTime > this.maxSpawnTime)
            {
                Debug.LogError($"MaxSpawnTime {this.maxSpawnTime} cannot be less than MinSpawnTime {this.minSpawnTime}: {this.name}");
            }
            if (this.pool == null)
            {
                Debug.LogError("Pool cannot be null: " + this.name);
            }
        }

        private void Start()
        {
            this.timer = Random.Range(this.minSpawnTime, this.maxSpawnTime);
        }

        private void Update()
        {
            // The timer is reset rather than added to once it reaches zero, so any overshoot is
            // dropped and at most one enemy spawns per frame.
            this.timer -= Time.deltaTime;
            if(this.timer <= 0)
            {
                this.InstantiateEnemy();
                this.timer = Random.Range(this.minSpawnTime, this.maxSpawnTime);
            }
        }

        private void InstantiateEnemy()
        {
            GameObject instantiated = this.pool.GetNextObject();
            instantiated.transform.SetPositionAndRotation(this.transform.position, this.transform.rotation);
            instantiated.SetActive(true);
            this.OnEnemySpawned(instantiated);
        }
    }
}
