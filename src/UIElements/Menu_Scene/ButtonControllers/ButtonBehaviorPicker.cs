/*
 * At Start asks EnvironmentFuncs for the current environment and enables the highlight controller
 * for Touchable or the pointer controller for Pointable, disabling the other; on destroy it
 * switches both off.
 */
using Global.Environments;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
    /// <summary>
    /// This class is responsible of managing the correct behaviour of the buttons depending on the environment.
    /// </summary>
    public class ButtonBehaviorPicker : MonoBehaviour
    {
        [Header("Editor Environment")]
        [SerializeField]
        private BehaviorEnvironment editorEnvironment;
        private BehaviorEnvironment CurrentEnvironment;

        [Header("Behavior Controllers")]
        [SerializeField]
        private HighlightableButtonController touchableEnvironmentController;
        [SerializeField]
        private OnPointerEnterButtonController pointableEnvironmentController;

        private void Start()
        {
            CurrentEnvironment = EnvironmentFuncs.GetCurrentEnvironment();
            // Both calls always run, so any other environment value leaves both controllers off.
            touchableEnvironmentController.Enable(CurrentEnvironment == BehaviorEnvironment.Touchable);
            pointableEnvironmentController.Enable(CurrentEnvironment == BehaviorEnvironment.Pointable);
        }

        private void OnDestroy()
        {
            // Unity's == reports a destroyed component as null, so these checks skip a controller
            // torn down first.
            if (touchableEnvironmentController != null)
            {
                touchableEnvironmentController.Enable(false);
            }

            if (pointableEnvironmentController != null)
            {
                pointableEnvironmentController.Enable(false);
            }
            
        }
    }
}
