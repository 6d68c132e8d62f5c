/*
 * Routes the input manager's main action button to a jump on the movement controller, which checks
 * grounding and cooldown itself. OnValidate fills the controller from the same GameObject when it
 * is unset.
 */
using Inputs;
using Player.Movement;
using UnityEngine;

namespace Player.Input
{
    public class PlayerMovementInputManager : InputManager
    {
        #region variables

        [Header("Player Movement Controller")]
        [SerializeField]
        private PlayerMovementController playerMovementController;

        #endregion variables

        #region unity_methods

        private void OnValidate()
        {
            if (playerMovementController == null)
            {
                playerMovementController = GetComponent<PlayerMovementController>();
            }
        }
        #endregion unity_methods

        protected override void MainActionButtonDown()
        {
            base.MainActionButtonDown();
            // The base handling runs before the jump.
            playerMovementController.Jump();
        }
    }
}
