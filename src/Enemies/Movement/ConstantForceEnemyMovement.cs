/*
 * Supplies a fixed force, set in the inspector, to the base force-driven enemy movement.
 */
using UnityEngine;

namespace Enemies.Movement
{
    internal class ConstantForceEnemyMovement : BaseEnemyForceMovement
    {
        [SerializeField] private float force;

        protected override float GetForce() => force;
    }
}
