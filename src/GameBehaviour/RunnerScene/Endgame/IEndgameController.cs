using System;

namespace GameBehaviour.RunnerScene.Endgame {
    public interface IEndgameController {
        /// <summary>
        /// Raised once when the game ends.
        /// </summary>
        public event EventHandler OnGameFinished;
    }
}
