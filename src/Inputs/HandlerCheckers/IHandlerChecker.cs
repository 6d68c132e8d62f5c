/*
 * Gate asked before input is handled; false means that frame's input is skipped.
 */
using UnityEngine;

namespace Inputs.HandlerCheckers {
    public interface IHandlerChecker {
        public bool CanHandle();
    }
}
