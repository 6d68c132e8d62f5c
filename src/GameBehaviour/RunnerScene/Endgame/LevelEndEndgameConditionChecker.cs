/*
 * Endgame condition met when the image transitioner reports the level frames finished. It listens
 * to OnHasFinished from Start until OnDestroy and stores the value. OnConditionMet is raised only
 * when the value becomes true, and IsEndgameConditionMet returns the stored flag.
 */
using System;
using Environment.ImageTransitioners;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame
{
    public class LevelEndEndgameConditionChecker : BaseMonoEndgameConditionChecker
    {
        [Header("Image Transitioner")]
        [SerializeField] private ImageTransitionerController imageController;

        private bool HasFinished { get; set; }

        public override event EventHandler OnConditionMet;

        private void Start()
        {
            HasFinished = false;
            imageController.OnHasFinished += SetAsFinished;
        }

        private void OnDestroy()
        {
            imageController.OnHasFinished -= SetAsFinished;
        }

        private void SetAsFinished(object sender, bool value)
        {
            // A false value clears the flag without raising anything.
            HasFinished = value;
            if (HasFinished) OnConditionMet?.Invoke(this, EventArgs.Empty);
        }

        public override bool IsEndgameConditionMet()
        {
            return HasFinished;
        }
    }
}
