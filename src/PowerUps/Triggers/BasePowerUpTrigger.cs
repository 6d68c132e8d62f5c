/*
 * Base for triggers that switch on a linked power-up container; subclasses decide when to call
 * Trigger.
 */
using PowerUps.Behavior;
using UnityEngine;

namespace PowerUps.Triggers
{
    public abstract class BasePowerUpTrigger : MonoBehaviour
    {
        [SerializeField]
        private BasePowerUpObjectContainer powerUp;

        protected BasePowerUpObjectContainer PowerUp
        {
            get => powerUp;
            set
            {
                if (powerUp == value) return;
                powerUp = value;
            }
        }

        protected void Trigger()
        {
            // Always activates with true, so powerUp must be assigned.
            powerUp.Activate(true);
        }
    }
}
