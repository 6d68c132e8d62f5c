using UnityEngine;

namespace Physics.Colliders
{
    /// <summary>
    /// Movable curve collider, to create gradients between terraces.
    /// </summary>
    [RequireComponent(typeof(StaticCurveGroundCollider))]
    public class MovingCurveGroundCollider : MonoBehaviour
    {
        #region constants

        /// <summary>
        /// Distance under which a point counts as having arrived and stops being interpolated.
        /// </summary>
        private const float DELTA = 0.1f;

        #endregion constants

        #region variables

        /// <summary>
        /// Reference to the static representation of the collider.
        /// </summary>
        [SerializeField]
        private StaticCurveGroundCollider curveCollider;

        /// <summary>
        /// Target where the points of the collider must arrive.
        /// </summary>
        [SerializeField]
        private Transform[] targetPoints;

        /// <summary>
        /// Parameter to control how harder or softly the collider
        /// gets updated.
        /// </summary>
        [SerializeField]
        [Range(1, 5)]
        private float softness;

        #endregion variables

        #region unity_methods

        /// <summary>
        /// Code of unity that runs each time this <see cref="MonoBehaviour"/> is updated in the Editor or validated.
        /// </summary>
        private void OnValidate()
        {
            curveCollider = GetComponent<StaticCurveGroundCollider>();

            // Only logs the mismatch. UpdatePoints indexes targets by the curve point count, so
            // fewer targets throws at runtime.
            if (targetPoints.Length != curveCollider.Points.Length)
            {
                Debug.LogError($"It is needed the same number of points than target points " +
                               $"for MovingCurveGroundCollider: {name}");
            }
        }

        /// <summary>
        /// Code of unity that runs each frame and it is used to update this <see cref="MonoBehaviour"/>.
        /// </summary>
        private void Update()
        {
            // The collider is rebuilt every frame here, even when no point has moved, on top of
            // the conditional rebuild inside UpdatePoints.
            UpdatePoints();
            curveCollider.UpdateCurves();
            curveCollider.SetColliderPoints();
        }
        #endregion unity_methods

        #region private_methods

        private void UpdatePoints()
        {
            bool shouldUpdatePoints = false;
            
            for (int i = curveCollider.Points.Length,j=0; j < i;j++)
            {
                if ((curveCollider.Points[j].position - targetPoints[j].position).magnitude > DELTA)
                {
                    // Lerp with deltaTime times softness gives an exponential approach. Example:
                    // softness 2 at 60 fps closes about 3.3% of the gap each frame.
                    curveCollider.Points[j].position = Vector3.Lerp(
                        curveCollider.Points[j].position,
                        targetPoints[j].position,
                        Time.deltaTime * softness
                    );
                    shouldUpdatePoints = true;
                }
            }

            if (shouldUpdatePoints)
            {
                curveCollider.SetColliderPoints();
            }
        }
        #endregion private_methods

        #region public_methods

        public void SetTargets(Vector3[] targets)
        {
            // Only logs a length mismatch. A longer targets array then throws on the missing
            // target point.
            if (targets.Length != targetPoints.Length)
            {
                Debug.LogError("Not same length than TargetPoints for " +
                               $"MovingCurveGroundCollider: {name}");
            }

            for (int i = 0; i < targets.Length; i++)
            {
                targetPoints[i].position = targets[i];
            }
        }
        #endregion public_methods
    }
}
