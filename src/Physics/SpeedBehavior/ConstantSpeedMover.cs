using UnityEngine;

namespace Physics.SpeedBehavior
{
    /// <summary>
    /// Moves the transform along the x axis at a speed in units per second that does not depend on
    /// frame rate.
    /// </summary>
    public class ConstantSpeedMover : MonoBehaviour
    {
        [SerializeField]
        private DisplacementDirection dir;
        
        [SerializeField]
        [Range(0,1000)]
        private float speed = 50f;

        /// <summary>
        /// Code of unity that runs each frame and it is used to update this <see cref="MonoBehaviour"/>.
        /// </summary>
        private void Update()
        {
            Vector2 direction = (dir == DisplacementDirection.Left)
                ? Vector2.left
                : Vector2.right;
            
            // Translate works in local space, so a rotated object moves along its own x axis.
            // Example: speed 50 at 60 fps gives about 0.83 units per frame.
            transform.Translate(direction * speed * Time.deltaTime);
        }
    }
}
