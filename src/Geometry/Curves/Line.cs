/*
 * Straight segment from StartPoint to EndPoint, sampled through BaseCurve's cached points. Each
 * setter marks the cache stale only when the value changes, so the next GetCurvePoints call
 * resamples.
 */
using UnityEngine;

namespace Geometry.Curves {
    public class Line : BaseCurve {
        Vector3 startPoint = Vector3.zero;
        public Vector3 StartPoint {
            get { return startPoint; }
            set {
                if (startPoint == value)
                    return;
                startPoint = value;
                IsComputed = false;
            }
        }

        Vector3 endPoint = Vector3.zero;
        public Vector3 EndPoint {
            get { return endPoint; }
            set {
                if (endPoint == value)
                    return;
                endPoint = value;
                IsComputed = false;
            }
        }

        public Line(int nPoints) : base(nPoints) { }

        public Line(Vector3 startPoint, Vector3 endPoint, int nPoints) : base(nPoints) {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Linear interpolation (1−t)·Start + t·End. Example: Start (0,0,0), End (4,2,0) and t =
        /// 0.25 give (1, 0.5).
        /// </summary>
        protected override Vector2 CalculateCurvePoint(float t) {
            // An out-of-range t is only logged, and interpolation continues past the endpoints.
            if (t < 0 || t > 1) {
                Debug.LogError(string.Format("Bezier cannot be computed out of its bounds. t={0}", t));
            }
            float onem_t = 1 - t;
            var v1 = StartPoint * onem_t;
            var v2 = EndPoint * t;

            // The sum is a Vector3; returning it as Vector2 drops z.
            return v1 + v2;
        }
    }
}
