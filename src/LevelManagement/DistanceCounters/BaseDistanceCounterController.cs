/*
 * Accumulates travelled distance. Each frame update from the image transitioner adds the current
 * level's per-frame increment, which comes from the DistanceCalculator singleton. Distance raises
 * OnDistanceUpdated with the new total whenever the value changes.
 */
using System;
using Environment.ImageSources;
using Environment.ImageTransitioners;
using UnityEngine;

namespace LevelManagement.DistanceCounters {
    public class BaseDistanceCounterController : MonoBehaviour {

        [SerializeField] private ImageTransitionerController imageTransitioner;

        private float distance;
        public float Distance {
            get { return distance; }
            set {
                // A zero increment leaves the value unchanged, so no event is raised.
                if (distance == value)
                    return;
                distance = value;
                OnDistanceUpdated?.Invoke(this, value);
            }
        }
        public event EventHandler<float> OnDistanceUpdated;

        /// <summary>
        /// Subscription follows the enabled state, so a disabled counter stops accumulating.
        /// </summary>
        private void OnEnable() {
            imageTransitioner.OnFrameUpdated += HandleFrameUpdated;
        }

        private void OnDisable() {
            imageTransitioner.OnFrameUpdated -= HandleFrameUpdated;
        }

        private void HandleFrameUpdated(object sender, Frame args) {
            UpdateDistance();
        }

        /// <summary>
        /// LevelManager.Instance and DistanceCalculator.Instance must already exist when the first
        /// frame update arrives.
        /// </summary>
        protected virtual void UpdateDistance() {
            var level = LevelManager.Instance.CurrentLevel;
            var distIncr = DistanceCalculator.Instance.GetDistIncr(level);
            Distance += distIncr;
        }
    }
}
