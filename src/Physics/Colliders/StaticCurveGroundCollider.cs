using Geometry.Curves;
using System;
using System.Linq;
using UnityEngine;

namespace Physics.Colliders
{
    /// <summary>
    /// Collider based on curve defined by points helping conversion from curve to collider.
    /// </summary>
    [RequireComponent(typeof(EdgeCollider2D))]
    public class StaticCurveGroundCollider : MonoBehaviour
    {
        #region variables
        /// <summary>
        /// Number of points used to discretize each curve that define mesh.
        /// </summary>
        [SerializeField]
        private int nCurvePoints = 5;

        /// <summary>
        /// Array of points used to create the mesh for this ground collider.
        /// It is important to notice they are defined as <see cref="Line"/>.
        /// </summary>
        [SerializeField]
        protected Transform[] points;

        /// <summary>
        /// Reference to the shape to be managed for the raycast call.
        /// </summary>
        [SerializeField]
        private EdgeCollider2D edgeCollider;

        /// <summary>
        /// Curves for the mesh and the ray casting effect on colliders.
        /// </summary>
        private Line[] curves;
        #endregion variables

        #region properties

        /// <summary>
        /// Array of points used to create the mesh for this ground collider.
        /// It is important to notice they are defined as <see cref="Line"/>.
        /// </summary>
        public Transform[] Points => points;

        /// <summary>
        /// Curves for the mesh and the ray casting effect on colliders.
        /// </summary>
        public Line[] Curves => curves;
        #endregion properties

        #region unity_methods

        /// <summary>
        /// Code of unity that runs each time this <see cref="MonoBehaviour"/> is updated in the Editor or validated.
        /// It asserts desired values or throws errors if possible inconsistency.
        /// </summary>
        protected void OnValidate()
        {
            // Needs at least two points, because each curve joins two consecutive points.
            if (points == null || points.Length < 2)
            {
                Debug.LogError($"It is needed at least two points to create the curve " +
                               $"for MovingCurveGroundCollider: {name}");
            }

            edgeCollider = GetComponent<EdgeCollider2D>();
        }

        /// <summary>
        /// Code of unity that runs the first of game and it is used to initalize variables.
        /// </summary>
        protected void Start()
        {
            // The order matters: the curves must exist before their end points are set, and both
            // before the collider is built.
            InitCurves();
            UpdateCurves();
            SetColliderPoints();
        }

        #endregion unity_methods

        #region private_methods

        private void InitCurves()
        {
            // N points give N-1 curves, one between each consecutive pair.
            int size = this.Points.Length - 1;
            var curvesArr = new Line[size];

            for (int i = 0; i < size; i++)
            {
                curvesArr[i] = new Line(nCurvePoints);
            }

            curves = curvesArr;
        }

        #endregion private_methods

        #region public_methods and curves update
        /// <summary>
        /// Updates the points that define the ends of the curves of this <see cref="StaticCurveGroundCollider"/>.
        ///
        /// For this particular case of <see cref="StaticCurveGroundCollider"/>
        /// it is not needed anything, just a older methed that can not be removed
        /// because <see cref="MovingCurveGroundCollider"/> is based on this method.
        /// </summary>
        public void UpdateCurves()
        {
            // Writes world positions into the curves, one curve per consecutive pair of points.
            for (int i = Points.Length, j = 0; j < i - 1; j++)
            {
                Curves[j].StartPoint = Points[j].position;
                Curves[j].EndPoint = Points[j + 1].position;
            }
        }

        /// <summary>
        /// Refreshes the points of the edge collider
        /// according to the updated curves.
        /// </summary>
        public void SetColliderPoints()
        {
            var points = new System.Collections.Generic.List<Vector2>();

            for (int i = Curves.Length, j = 0; j < i; j++)
            {
                var curvePoints = Curves[j].GetCurvePoints();
                // Every curve except the last drops its final point, because the next curve starts
                // there. Example: 2 curves of 5 points give 9 collider points, not 10.
                if (j < i - 1)
                {
                    Array.Resize(
                        ref curvePoints,
                        curvePoints.Length - 1
                    );
                }
                points.AddRange(curvePoints);
            }

            edgeCollider.SetPoints(points);
        }
        #endregion public_methods and curves update
    }
}
