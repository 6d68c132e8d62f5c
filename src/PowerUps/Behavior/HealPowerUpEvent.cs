/*
 * Heal effect asset that applies its heal points to the target's IHealable component.
 */
using Player.Lifetime;
using UnityEngine;

namespace PowerUps.Behavior
{
    [CreateAssetMenu(menuName = "PowerUps/HealPowerUp")]
    public class HealPowerUpEvent : PowerUpEffect
    {
        [SerializeField]
        private int healPoints = 1;

        public int HealPoints => healPoints;

        public override void ApplyEffect(GameObject target)
        {
            // Targets without an IHealable are left untouched.
            if (target.TryGetComponent(out IHealable healable))
            {
                healable.Heal(HealPoints);
            }
        }
    }
}
