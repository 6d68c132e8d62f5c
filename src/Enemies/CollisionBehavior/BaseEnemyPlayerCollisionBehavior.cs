/*
 * Base for enemy collision responses. Interact is called with the other object only when that
 * object's layer is in killCollisionMask.
 */
using UnityEngine;

namespace Enemies.CollisionBehavior
{
	public abstract class BaseEnemyPlayerCollisionBehavior : MonoBehaviour
	{
		[SerializeField] private LayerMask killCollisionMask;

		protected abstract void Interact (GameObject player);

		private void OnCollisionEnter2D (Collision2D collision)
		{
			// A layer index n maps to bit 1 << n. For example, layer 8 matches only when bit 256
			// is set in the mask.
			if ((killCollisionMask & (1 << collision.gameObject.layer)) == (1 << collision.gameObject.layer))
			{
				Interact(collision.gameObject);
			}
		}
	}
}
