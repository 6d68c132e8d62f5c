/*
 * Fires the trigger when something on the Player layer collides with this object.
 */
using UnityEngine;

namespace PowerUps.Triggers
{
    public class PlayerTouchedPowerUpTrigger : BasePowerUpTrigger
    {
        private LayerMask playerMask;

        private void Start()
        {
            playerMask = LayerMask.GetMask("Player");
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Layer 8 gives bit 256, which matches only if that bit is in the mask.
            if ((playerMask.value & (1 << collision.gameObject.layer)) != 0)
            {
                Trigger();
                return;
            }
        }
    }
}
