/*
 * Blocks input while the shared PauserManager instance reports the game paused.
 */
using GameBehaviour.Pausing;
using UnityEngine;

namespace Inputs.HandlerCheckers {
    public class LockOnPauseCheckerInput : BaseHandlerCheckerInput {
        public override bool CanHandle() {
            return !PauserManager.Instance.IsPaused;
        }
    }
}
