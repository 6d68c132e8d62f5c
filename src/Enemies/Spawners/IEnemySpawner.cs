/*
 * Declares an event that carries a spawned enemy as a GameObject.
 */
using System;
using Geometry.Curves;
using UnityEngine;

namespace Enemies.Spawners
{
    public interface IEnemySpawner
    {
        event EventHandler<GameObject> EnemySpawned;
    }
}
