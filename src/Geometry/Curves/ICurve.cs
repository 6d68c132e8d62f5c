using UnityEngine;

namespace Geometry.Curves {
    public interface ICurve {
        /// <summary>
        /// Returns the curve sampled as 2D points.
        /// </summary>
        public Vector2[] GetCurvePoints();
    }
}
