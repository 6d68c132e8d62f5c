using System;

namespace GameBehaviour.RunnerScene.Endgame
{
    /// <summary>
    /// EndGame finishes the run, and IsGameFinished and OnGameFinished report that it has ended.
    /// </summary>
    public interface IEndgameController
    {
        void EndGame();

        event EventHandler OnGameFinished;
        bool IsGameFinished { get; }
    }
}
