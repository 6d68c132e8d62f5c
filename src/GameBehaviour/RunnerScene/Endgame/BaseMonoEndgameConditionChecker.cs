/*
 * Abstract MonoBehaviour form of IEndgameConditionChecker, so checkers can be listed as serialized
 * fields.
 */
using System;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame {
    public abstract class BaseMonoEndgameConditionChecker : MonoBehaviour, IEndgameConditionChecker {

        public abstract event EventHandler OnConditionMet;
        public abstract bool IsEndgameConditionMet();
    }
}
