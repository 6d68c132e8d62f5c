/*
 * Handler checker that never blocks input.
 */
using UnityEngine;

namespace Inputs.HandlerCheckers {
    public class AllowAlwaysCheckerInput : BaseHandlerCheckerInput {
        public override bool CanHandle() {
            return true;
        }
    }
}
