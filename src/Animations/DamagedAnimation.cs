/*
 * Plays one animator state whenever the damage hook or the kill hook of BaseDamageableListener
 * fires, whatever the damage amount.
 */
using Player.Lifetime;
using UnityEngine;

namespace Animations
{
    public class DamagedAnimation : BaseDamageableListener
    {
        [SerializeField] private Animator animator;

        protected override void Start()
        {
            // The base Start runs first so that whatever setup it does is kept before the animator
            // check.
            base.Start();
            if (animator == null)
            {
                Debug.LogError($"{name} - Animator is null");
            }
        }

        protected override void OnDamaged(int damage)
        {
            PlayAnimation();
        }

        protected override void OnKilled()
        {
            PlayAnimation();
        }

        private void PlayAnimation()
        {
            animator.Play("player_damage_animation");
        }
    }
}
