/*
 * Persistent scene singleton that forwards distance-increment queries to a serialized asset
 * calculator, so callers can reach it through Instance.
 */
using UnityEngine;

namespace LevelManagement.DistanceCounters {
    public class DistanceCalculator : BaseMonoDistanceCalculator {
        public static DistanceCalculator Instance { get; private set; }

        [SerializeField] private BaseSObjectDistanceCalculator distanceCalculatorInfoObject;
        

        public void Awake() {
            if (Instance == null) {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            } else {
                // A duplicate is only disabled, not destroyed, and Instance keeps pointing at the
                // first calculator.
                enabled = false;
            }
        }

        public override float GetDistIncr(Level level) {
            return distanceCalculatorInfoObject.GetDistIncr(level);
        }
    }
}
