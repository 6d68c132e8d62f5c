/*
 * Gives the base speed-driven movement a fixed speed from the inspector, in units per second from
 * 0 to 600, defaulting to 100.
 */
using UnityEngine;

namespace Enemies.Movement
{
    public class ConstantSpeedEnemyMovement : BaseEnemySpeedMovement
    {
        [SerializeField, Range(0f, 600f)] private float speed = 100f;

        protected override float GetSpeed() => speed;
    }
}
