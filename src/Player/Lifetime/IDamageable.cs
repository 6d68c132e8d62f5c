/*
 * Declares taking damage, with a health value, a dead flag, an event for damage carrying an int
 * and an event for being killed.
 */
using System;

namespace Player.Lifetime
{
    public interface IDamageable
    {
        event EventHandler<int> OnDamaged;

        int Health { get; }

        bool IsDead { get; }

        event EventHandler OnKill;

        void Damage(int damage);
    }
}
