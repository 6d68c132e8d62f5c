/*
 * Pushes an enemy's rigidbody on every physics step along its own right axis, or against it when
 * set to Left, with a strength that each subclass supplies.
 */
namespace Enemies.Movement
{
    using UnityEngine;

    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class BaseEnemyForceMovement : BaseEnemyMovement
    {
        private enum DisplacementDirection
        {
            Left,
            Right
        }
        [SerializeField]
        private DisplacementDirection displacementDirection;
        private int dispSign;

        protected abstract float GetForce();
        private void Start()
        {
            this.dispSign = this.displacementDirection == DisplacementDirection.Right ? 1 : -1;
        }

        private void FixedUpdate()
        {
            var force = GetForce();
            // Right gives +transform.right and Left gives -transform.right, so a rotated enemy is
            // pushed along the way it faces.
            var currDir = this.dispSign * this.transform.right;
            this.RigidBody.AddForce(force * currDir, ForceMode2D.Force);
        }
    }
}
