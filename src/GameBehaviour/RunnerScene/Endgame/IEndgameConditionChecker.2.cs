using System;

namespace GameBehaviour.RunnerScene.Endgame
{
    /// <summary>
    /// Can be polled with IsEndgameConditionMet or observed through OnConditionMet.
    /// </summary>
    public interface IEndgameConditionChecker
    {
        bool IsEndgameConditionMet();
        event EventHandler OnConditionMet;
    }
}
