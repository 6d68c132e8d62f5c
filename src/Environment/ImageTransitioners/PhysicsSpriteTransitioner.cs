/*
 * Calls SpriteUpdatedCollider.UpdatePolygonCollider with each physics sprite it receives, once per
 * shown frame.
 */
using Physics.Colliders;
using UnityEngine;


namespace Environment.ImageTransitioners
{
    public class PhysicsSpriteTransitioner : BaseTransitioner<Sprite>
    {
        [Header("Terrain polygon collider updater")]
        [SerializeField] private SpriteUpdatedCollider spriteUpdatedCollider;

        public override void SetNext(Sprite item)
        {
            spriteUpdatedCollider.UpdatePolygonCollider(item);
        }
    }
}
