/*
 * Base spawner that lets subclasses raise the EnemySpawned event, carrying the spawned object with
 * this spawner as sender.
 */
namespace Enemies.Spawners
{
    using System;
    using UnityEngine;

    public class BaseEnemySpawner : MonoBehaviour, IEnemySpawner
    {
        public event EventHandler<GameObject> EnemySpawned;

        protected void OnEnemySpawned(GameObject obj)
        {
            this.EnemySpawned?.Invoke(this, obj);
        }
    }
}
