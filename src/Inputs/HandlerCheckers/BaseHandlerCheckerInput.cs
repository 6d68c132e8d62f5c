/*
 * MonoBehaviour base so handler checkers can be assigned in the inspector.
 */
using UnityEngine;

namespace Inputs.HandlerCheckers {
    public abstract class BaseHandlerCheckerInput : MonoBehaviour, IHandlerChecker {
        public abstract bool CanHandle();
    }
}
