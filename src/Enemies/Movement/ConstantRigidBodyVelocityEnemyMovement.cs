/*
 * Drives an enemy by setting its Rigidbody2D velocity every physics step to a purely horizontal
 * world-axis value. The sign comes from Direction at Start, and the speed can be changed at any
 * time through InitialVelicity or SetVelocity, which is how EnemyDifficultyManager applies
 * difficulty.
 */
using Physics.SpeedBehavior;
using UnityEngine;

namespace Enemies.Movement
{
	public class ConstantRigidBodyVelocityEnemyMovement : BaseEnemyMovement
	{
		[SerializeField] private float initialVelocity;
		[SerializeField] private DisplacementDirection displacementDirection;
		private int dispSign;
        public float InitialVelicity
        {
            get
            {
                return initialVelocity;
            }
            set
            {
                initialVelocity = value;
            }
        }

        public DisplacementDirection Direction
        {
            get
            {
                return displacementDirection;
            }
            set
            {
                displacementDirection = value;
            }
        }

        private void Start ()
		{
            // The sign is fixed here, so setting Direction later changes what
            // EnemyDifficultyManager reads but not how the enemy moves.
            dispSign = displacementDirection == DisplacementDirection.Right ? 1 : -1;
        }

        private void FixedUpdate ()
		{
            // The velocity is overwritten every step, so vertical velocity is always reset to 0.
            // For example, a speed of 50 moving Left gives (-50, 0).
            RigidBody.velocity = new Vector2(dispSign * initialVelocity, 0);
		}

        public void SetVelocity (float val)
        {
            initialVelocity = val;
        }
	}
}
