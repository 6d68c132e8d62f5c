/*
 * Holds the Rigidbody2D of this object for movement subclasses, filling the field from the object
 * whenever inspector values are validated.
 */
namespace Enemies.Movement
{
    using UnityEngine;

    [RequireComponent(typeof(Rigidbody2D))]
    public class BaseEnemyMovement : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D rigibBody;

        protected Rigidbody2D RigidBody => this.rigibBody;

        private void OnValidate()
        {
            this.rigibBody = this.GetComponent<Rigidbody2D>();
        }
    }
}
