/*
 * Maps the input manager's button callbacks onto the assigned LevelPanel: left steps back, right
 * steps forward, both main actions start the selected level and escape closes the panel, each
 * after the base handler runs.
 */
using Inputs;
using Inputs.HandlerCheckers;
using UnityEngine;

namespace UIElements.LevelPicker
{
    [RequireComponent(typeof(IsObjectActiveHandlerChecker))]
    [RequireComponent(typeof(LevelPanel))]
    public class LevelPanelInputManager : InputManager
    {
        [SerializeField]
        private LevelPanel panel;

        /// <summary>
        /// Android input is overridden with an empty body, so that path triggers none of these
        /// actions.
        /// </summary>
        protected override void HandleAndroidInput() { }
        protected override void LeftActionButtonDown()
        {
            base.LeftActionButtonDown();
            panel.Prev();
        }

        protected override void RightActionButtonDown()
        {
            base.RightActionButtonDown();
            panel.Next();
        }

        protected override void MainActionButtonDown()
        {
            base.MainActionButtonDown();
            panel.GoToLevel();
        }
        
        protected override void SecondMainActionButtonDown()
        {
            base.SecondMainActionButtonDown();
            panel.GoToLevel();
        }

        protected override void EscapeButtonDown()
        {
            base.EscapeButtonDown();
            panel.ExitPanel();
        }
    }
}
