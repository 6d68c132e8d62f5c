/*
 * Samples a parametric 2D curve into a cached array of NPoints + 1 evenly spaced points, with t
 * running from 0 to 1. Subclasses supply CalculateCurvePoint and clear IsComputed whenever their
 * shape changes, so GetCurvePoints recomputes only after a change.
 */
using UnityEngine;

namespace Geometry.Curves {
    public abstract class BaseCurve : ICurve {
        public int nPoints;
        protected abstract Vector2 CalculateCurvePoint(float t);

        protected bool IsComputed { get; set; }
        private Vector2[] CurvePoints { get; set; }

        public int NPoints {
            get { return nPoints; }
            set {
                if (nPoints == value)
                    return;
                nPoints = value;
                IsComputed = false;
            }
        }

        public BaseCurve(int nPoints) {
            NPoints = nPoints;
        }

        public Vector2[] GetCurvePoints() {
            if (IsComputed) {
                // Returns the cached array itself, so every caller shares the same instance.
                return CurvePoints;
            }
            else {
                CurvePoints = ComputeCurvePoints();
                IsComputed = true;
                return CurvePoints;
            }
        }

        private Vector2[] ComputeCurvePoints() {
            // One more slot than NPoints so that both ends are included. Example: NPoints 4 gives
            // 5 points at t = 0, 0.25, 0.5, 0.75 and 1.
            var result = new Vector2[NPoints + 1];
            for (int i = 0; i <= NPoints; i++) {
                result[i] = CalculateCurvePoint(1.0f / NPoints * i);
            }
            return result;
        }
    }
}
