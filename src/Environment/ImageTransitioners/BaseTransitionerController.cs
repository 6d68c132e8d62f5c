/*
 * Drives frame advance at a fixed rate: FixedUpdate counts a timer down by the fixed step and
 * calls the subclass's Next when it reaches zero. The first Next runs on the first FixedUpdate
 * because Start zeroes the timer.
 */
using System;
using UnityEngine;

namespace Environment.ImageTransitioners
{
    public abstract class BaseTransitionerController : MonoBehaviour
    {
        [SerializeField] [Range(1, 100)] [Tooltip("Number of images loaded per second")] private float refreshRate = 25f;

        private float nextRefreshTimer;
        public event EventHandler<ProgressEvents.LevelFrameProgressArgs> LevelProgressUpdated;

        protected abstract void Next();

        protected virtual void Start()
        {
            nextRefreshTimer = 0f;
        }

        private void FixedUpdate()
        {
            nextRefreshTimer -= Time.fixedDeltaTime;
            if (nextRefreshTimer <= 0f)
            {
                Next();
                // With refreshRate 25 the wait is 0.04 s, so at a 0.02 s fixed step Next runs
                // every second step. The timer is reset, not carried over, so there is at most one
                // Next per step.
                nextRefreshTimer = 1f / refreshRate;
            }
        }


        public void OnLevelProgressUpdated(ProgressEvents.LevelFrameProgressArgs args)
        {
            LevelProgressUpdated?.Invoke(this, args);
        }
    }
}
