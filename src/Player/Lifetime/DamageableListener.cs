using UnityEngine;
using UnityEngine.Events;

namespace Player.Lifetime
{
    /// <summary>
    /// Listener to the damageable character.
    /// </summary>
    public class DamageableListener : BaseDamageableListener
    {
        #region variables

        #region unity_events_to_setup

        /// <summary>
        /// Unity event setup to announce that the character has received damage.
        /// </summary>
        [SerializeField]
        private UnityEvent<int> onDamaged;

        /// <summary>
        /// Unity event setup to announce that the character has been killed.
        /// </summary>
        [SerializeField]
        private UnityEvent onKilled;

        #endregion unity_events_to_setup

        #endregion variables

        #region base_damageable_listener_methods

        /// <summary>
        /// Method called when the player is damaged.
        /// Invoke the Unity Event onDamaged if it is not null.
        /// </summary>
        /// <param name="damage">Damage produced by a cause.</param>
        protected override void OnDamaged(int damage)
        {
            // Forwards the amount actually applied by BaseDamageable, which is already capped at
            // the health that remained.
            onDamaged?.Invoke(damage);
        }

        /// <summary>
        /// Method called when the player runs out of the lifepoints.
        /// Invoke the Unity Event onKilled if it is not null.
        /// </summary>
        protected override void OnKilled()
        {
            // Raised every time the damageable reports a kill, so listeners may get it more than
            // once.
            onKilled?.Invoke();
        }

        #endregion base_damageable_listener_methods
    }
}
