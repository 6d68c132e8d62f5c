/*
 * Deals one point of damage to a player object that has an IDamageable component, then destroys
 * the configured object if one is set. A player without the component takes nothing and nothing is
 * destroyed.
 */
using Enemies.CollisionBehavior;
using Player.Lifetime;
using UnityEngine;

namespace Assets.Scripts.Enemies.CollisionBehavior
{
    public class DamagePlayerCollisionBehavior : BaseEnemyPlayerCollisionBehavior
    {
        [Header("Destroy Game Object on Collision")]
        [SerializeField] GameObject destroyOnCollision;

        protected override void Interact(GameObject player)
        {
            if (player.TryGetComponent(out IDamageable damagable))
            {
                damagable.Damage(1);
                
                if (destroyOnCollision != null)
                    Destroy(destroyOnCollision);
            }
        }
    }
}
