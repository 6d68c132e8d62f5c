/*
 * Tracks integer health against a maximum and raises events on damage, on healing and on reaching
 * zero.
 */
using System;
using UnityEngine;

namespace Player.Lifetime
{
    public class BaseDamageable : MonoBehaviour, IDamageable, IHealable
    {
        [Header("Health")]
        [SerializeField]
        private int health;

        [Header("Max health")]
        [SerializeField]
        private int maxHealth;

        public int Health { get => health; }

        public int MaxHealth { get => maxHealth; }

        public event EventHandler<int> OnHealed;
        public event EventHandler<int> OnDamaged;
        public event EventHandler OnKill;

        public bool IsDead => Health <= 0;

        public virtual void Damage(int damage)
        {
            // Damage is clamped to the remaining health. For example, health 3 and damage 5
            // reports 3 and leaves 0, which raises OnKill.
            if (damage > health)
            {
                damage = health;
            }

            health -= damage;

            OnDamaged?.Invoke(this, damage);

            if (health == 0)
            {
                OnKill?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual void Heal(int amount)
        {
            if (IsDead) return;
            int previousHealth = health;
            health += amount;
            // For example, health 4, max 5 and amount 3 ends at 5 and reports 1.
            if (health > maxHealth)
            {
                health = maxHealth;
            }
            // The event reports the amount actually gained after clamping.
            OnHealed?.Invoke(this, health - previousHealth);
        }
    }
}
