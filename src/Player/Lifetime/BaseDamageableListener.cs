using System;
using UnityEngine;

namespace Player.Lifetime
{
    /// <summary>
    /// Forwards damage and kill events of a damageable to abstract hooks; subclasses implement the
    /// reaction.
    /// </summary>
    public abstract class BaseDamageableListener : MonoBehaviour
    {
        [SerializeField]
        private BaseDamageable damageable;

        private EventHandler<int> damagedHandler;
        private EventHandler killedHandler;

        /// <summary>
        /// Method called when the player is damaged.
        /// </summary>
        /// <param name="damage">Damage produced by a cause.</param>
        protected abstract void OnDamaged(int damage);

        /// <summary>
        /// Method called when the player runs out of the lifepoints.
        /// Use <see cref="BaseDamageable.IsDead"/> to be sure if the player is dead.
        /// </summary>
        protected abstract void OnKilled();

        protected virtual void Start()
        {
            // The delegates are stored in fields so that OnDestroy can unsubscribe exactly the
            // same instances.
            damagedHandler = (object sender, int damage) => OnDamaged(damage);
            killedHandler = (object sender, EventArgs args) => OnKilled();
            damageable.OnDamaged += damagedHandler;
            damageable.OnKill += killedHandler;
        }

        /// <summary>
        /// Throws if no damageable is assigned, or if the object is destroyed before Start has run
        /// and the handlers are still null.
        /// </summary>
        protected virtual void OnDestroy()
        {
            damageable.OnDamaged -= damagedHandler;
            damageable.OnKill -= killedHandler;
        }
    }
}
