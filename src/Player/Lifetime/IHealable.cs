/*
 * Declares healing, with a health value and an event carrying an int when healed.
 */
using System;

namespace Player.Lifetime
{
    public interface IHealable
    {
        int Health { get; }
        void Heal(int life);
        event EventHandler<int> OnHealed;
    }
}
