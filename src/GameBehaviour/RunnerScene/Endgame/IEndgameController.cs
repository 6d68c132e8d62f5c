/*
 * Contract for ending the game, asking whether it has ended, and being told when it does.
 */
using System;

namespace GameBehaviour.RunnerScene.Endgame {
    public interface IEndgameController {
        public event EventHandler OnGameFinished;

        public void EndGame();

        public bool IsGameFinished { get; }
    }
}
