/*
 * Marks a GameObject as a receiver and applies effects to it.
 */
using UnityEngine;

namespace PowerUps.Behavior
{
    public class BasePowerUpReceiver : MonoBehaviour, IPowerUpReceiver
    {
        public void ApplyPowerUp(PowerUpEffect effect)
        {
            effect.ApplyEffect(gameObject);
        }
    }
}
