using UnityEngine;

namespace Physics.Gravity
{
    /// <summary>
    /// Manage the center of mass of a <see cref="Rigidbody2D"/> to make it rotate on a specific point.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class CenterOfMassTuner : MonoBehaviour
    {
        #region variables

        /// <summary>
        /// Set in the inspector; its local position becomes the center of mass in Start. Unset, the
        /// center of mass is left unchanged.
        /// </summary>
        [SerializeField]
        private Transform centerOfMassMarker;

        [SerializeField]
        private Rigidbody2D rb;

        #endregion variables

        #region unity_methods

        /// <summary>
        /// Assures to set the required valid fields in the inspector before Unity does.
        /// </summary>
        private void OnValidate()
        {
            if (rb == null)
            {
                rb = GetComponent<Rigidbody2D>();
            }
        }

        /// <summary>
        /// Initializes the components.
        /// </summary>
        private void Start()
        {
            if (centerOfMassMarker != null)
            {
                // Uses the marker's local position, which equals rigidbody-local coordinates only
                // when the marker is a direct child.
                rb.centerOfMass = centerOfMassMarker.localPosition;
            }
        }

        /// <summary>
        /// Updates the gizmos for this component.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (centerOfMassMarker != null)
            {
                Gizmos.color = Color.red;
                // Draws the marker in world space so that the pivot can be seen in the scene view.
                Gizmos.DrawSphere(
                    transform.TransformPoint(centerOfMassMarker.localPosition),
                    0.1f
                    );
            }
        }

        #endregion unity_methods
    }
}
