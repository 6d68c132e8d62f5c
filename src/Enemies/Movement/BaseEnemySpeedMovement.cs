/*
 * Moves an enemy by Rigidbody2D.MovePosition each physics step along its local right axis. The
 * step length is GetSpeed() times fixedDeltaTime, and the sign comes from the direction chosen in
 * the inspector.
 */
using UnityEngine;

namespace Enemies.Movement
{
    [RequireComponent(typeof(Rigidbody2D))]
	public abstract class BaseEnemySpeedMovement : BaseEnemyMovement
	{
		[SerializeField] private DisplacementDirection displacementDirection;
        private enum DisplacementDirection { Left, Right }

        protected abstract float GetSpeed();

		private int dispSign;

		private void Start ()
		{
            // The sign is read once, so changing the direction later has no effect.
            dispSign = displacementDirection == DisplacementDirection.Right ? 1 : -1;

        }

        private void FixedUpdate ()
		{
            // For example, a speed of 100 and a fixedDeltaTime of 0.02 give a 2-unit step, applied
            // against transform.right when the direction is Left.
            float distance = GetSpeed() * Time.fixedDeltaTime;
            Vector3 targetPosition = transform.position + distance * dispSign * transform.right;
            RigidBody.MovePosition(targetPosition);
        }
	}
}
