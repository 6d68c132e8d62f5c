using UnityEngine;

namespace Inputs.HandlerCheckers {
    public interface IHandlerChecker {
        /// <summary>
        /// Checked every frame before any input is handled.
        /// </summary>
        public bool CanHandle();
    }
}
