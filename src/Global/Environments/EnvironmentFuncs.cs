/*
 * Classifies the running platform. Android and iPhone players count as Touchable; every other
 * platform, the editor included, counts as Pointable.
 */
using UnityEngine;

namespace Global.Environments {
    static class EnvironmentFuncs {
        public static BehaviorEnvironment GetCurrentEnvironment() {
            var platform = Application.platform;
            if(platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
                return BehaviorEnvironment.Touchable;
            }
            else {
                return BehaviorEnvironment.Pointable;
            }
        }
    }
}
