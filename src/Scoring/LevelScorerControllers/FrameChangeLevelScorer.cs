/*
 * Adds ScoringManager's points per frame to the score each time the assigned image transitioner
 * reports a frame update, so the score grows with the frames shown while this component is
 * enabled.
 */
using Environment.ImageSources;
using Environment.ImageTransitioners;
using Scoring.Managers;
using UnityEngine;

namespace Scoring.LevelScorerControllers
{
    /// <summary>
    /// Scorer for frame change
    /// </summary>
    public class FrameChangeLevelScorer : BaseMonoLevelScorer
    {
        [SerializeField]
        private ImageTransitionerController imageTransitioner;

        private void OnEnable()
        {
            imageTransitioner.OnFrameUpdated += HandleFrameUpdated;
        }

        private void OnDisable()
        {
            imageTransitioner.OnFrameUpdated -= HandleFrameUpdated;
        }

        private void HandleFrameUpdated(object sender, Frame args)
        {
            UpdateScore();
        }

        private void UpdateScore()
        {
            // Read on every frame update, so a ScoringManager instance must exist by then.
            var toAdd = ScoringManager.Instance.PointsPerFrame;
            Score += toAdd;
        }
    }
}
