/*
 * Ends the game when any listed condition checker reports it. Start clears the finished flag and
 * subscribes to every checker's OnConditionMet, and OnDestroy unsubscribes. Each notification
 * makes the controller poll all the checkers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UIElements;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame {
    public class EndgameController : BaseEndgameController {

        [SerializeField]
        [Header("Endgame conditions")]
        private List<BaseMonoEndgameConditionChecker> endgameConditions;

        private void Start() {
            // Clears the flag first so that a later true assignment counts as a change and raises
            // OnGameFinished.
            IsGameFinished = false;
            StartListening(true);
        }

        private void OnDestroy() {
            StartListening(false);
        }

        private void StartListening(bool value) {
            if (value) {
                endgameConditions.ForEach(x => {
                    x.OnConditionMet += HandleConditionMet;
                });
            } else {
                endgameConditions.ForEach(x => {
                    x.OnConditionMet -= HandleConditionMet;
                });
            }
        }

        private void HandleConditionMet(object sender, EventArgs args) {
            CheckEndgame();
        }

        private void CheckEndgame() {
            // A notification alone ends nothing. A checker that fires while its
            // IsEndgameConditionMet returns false leaves the game running, and when no checker is
            // met the flag is set back to false without any event.
            IsGameFinished = endgameConditions.Any(x => x.IsEndgameConditionMet());
        }
    }
}
