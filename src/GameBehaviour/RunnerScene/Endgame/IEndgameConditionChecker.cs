/*
 * Contract for a game-ending condition: a notification event plus a query for its current state.
 */
using System;

namespace GameBehaviour.RunnerScene.Endgame {
    public interface IEndgameConditionChecker {
        public event EventHandler OnConditionMet;

        public bool IsEndgameConditionMet();
    }
}
