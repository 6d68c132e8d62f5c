using UnityEngine;

namespace PowerUps.Behavior
{
    /// <summary>
    /// Pickup that applies its effect to the first receiver entering its trigger and then destroys
    /// itself.
    /// As an IPowerUp, switching it on applies the effect to the player's receiver.
    /// </summary>
    public class PowerUp : MonoBehaviour, IPowerUp
    {
        [SerializeField]
        public PowerUpEffect powerUpEffect;

        protected virtual void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.TryGetComponent(out IPowerUpReceiver receiver))
            {
                receiver.ApplyPowerUp(powerUpEffect);
                // Destruction only happens when a receiver was found, so other colliders pass
                // through without consuming the pickup.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Switching on applies the effect to the scene's receiver, the player's, if there is one;
        /// switching off does nothing.
        /// </summary>
        public void Activate(bool value)
        {
            var receiver = FindObjectOfType<BasePowerUpReceiver>();
            if (value && receiver != null)
            {
                receiver.ApplyPowerUp(powerUpEffect);
            }
        }
    }
}
