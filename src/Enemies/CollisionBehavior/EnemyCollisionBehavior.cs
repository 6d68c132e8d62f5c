/*
 * Destroys this enemy's own game object when it collides with an object whose layer is in the kill
 * mask.
 */
using UnityEngine;

namespace Enemies.CollisionBehavior
{
	public class EnemyCollisionBehavior : BaseEnemyPlayerCollisionBehavior
	{
		protected override void Interact(GameObject player) => Destroy(gameObject);
	}
}
