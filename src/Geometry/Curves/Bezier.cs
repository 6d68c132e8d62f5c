/*
 * Cubic Bezier curve sampled by BaseCurve. FirstPoint and LastPoint are the endpoints.
 * PreviousPoint pulls the curve near its start and NextPoint pulls it near its end. Every setter
 * clears the cache only when the value actually changes. Points are stored as Vector3, but each
 * sample is returned as Vector2, so z is dropped.
 */
using UnityEngine;

namespace Geometry.Curves {
    public class Bezier : BaseCurve {
        private Vector3 previousPoint = Vector2.zero;
        public Vector3 PreviousPoint {
            get { return previousPoint; }
            set {
                if (previousPoint == value)
                    return;
                previousPoint = value;
                IsComputed = false;
            }
        }

        private Vector3 firstPoint = Vector2.zero;
        public Vector3 FirstPoint {
            get { return firstPoint; }
            set {
                if (firstPoint == value)
                    return;
                firstPoint = value;
                IsComputed = false;
            }
        }

        private Vector3 lastPoint = Vector2.zero;
        public Vector3 LastPoint {
            get { return lastPoint; }
            set {
                if (lastPoint == value)
                    return;
                lastPoint = value;
                IsComputed = false;
            }
        }

        private Vector3 nextPoint = Vector2.zero;
        public Vector3 NextPoint {
            get { return nextPoint; }
            set {
                if (nextPoint == value)
                    return;
                nextPoint = value;
                IsComputed = false;
            }
        }

        public Bezier(int nPoints) : base(nPoints) { }

        public Bezier(
            Vector3 previousPoint, 
            Vector3 firstPoint,
            Vector3 lastPoint, 
            Vector3 nextPoint,
            int nPoints
        ) : base(nPoints) {
            // The base constructor has already set NPoints; these assignments go through the
            // setters, which mark the cache stale.
            PreviousPoint = previousPoint;
            FirstPoint = firstPoint;
            LastPoint = lastPoint;
            NextPoint = nextPoint;
        }

        /// <summary>
        /// Evaluates (1−t)³·First + 3(1−t)²t·Previous + 3(1−t)t²·Next + t³·Last. Example: at t =
        /// 0.5 the weights are 0.125, 0.375, 0.375 and 0.125, which sum to 1.
        /// </summary>
        protected override Vector2 CalculateCurvePoint(float t) {
            // An out-of-range t is only logged; the point is still computed from the same formula.
            if (t < 0 || t > 1) {
                Debug.LogError(string.Format("Bezier cannot be computed out of its bounds. t={0}", t));
            }
            float onem_t = 1 - t;
            float t2 = t * t;
            float onem_t2 = onem_t * onem_t;
            float onem_t3 = onem_t2 * onem_t;
            float t3 = t2 * t;
            Vector3 res = onem_t3 * FirstPoint;
            res += 3f * onem_t2 * t * PreviousPoint;
            res += 3f * onem_t * t2 * NextPoint;
            res += t3 * LastPoint;
            // Logs every sampled point, so each recomputation writes NPoints + 1 log lines.
            Debug.Log(string.Format("t={0}, p={1}", t, res));
            // The implicit Vector3-to-Vector2 conversion discards z.
            return res;
        }
    }
}
