/*
 * Contract for anything that yields its shape as a sampled array of 2D points.
 */
using UnityEngine;

namespace Geometry.Curves {
    public interface ICurve {
        public Vector2[] GetCurvePoints();
    }
}
