using UnityEngine;

namespace Geometry.Curves
{
    /// <summary>
    /// A curve given as an array of sampled points.
    /// </summary>
    public interface ICurve
    {
        Vector2[] GetCurvePoints();
    }
}
