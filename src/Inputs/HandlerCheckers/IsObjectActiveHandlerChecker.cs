/*
 * Allows input only while the referenced object is active itself, using activeSelf, which ignores
 * whether its parents are active.
 */
using UnityEngine;

namespace Inputs.HandlerCheckers {
    public class IsObjectActiveHandlerChecker : BaseHandlerCheckerInput, IHandlerChecker {

        [SerializeField] private GameObject item;

        public override bool CanHandle() {
            return item.activeSelf;
        }
    }
}
