using UnityEngine;

namespace PowerUps.Behavior
{
    /// <summary>
    /// Pickup that applies its effect to the first receiver entering its trigger and then destroys
    /// itself.
    /// </summary>
    public class PowerUp : MonoBehaviour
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
    }
}
