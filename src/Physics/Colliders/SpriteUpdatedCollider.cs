/*
 * Rebuilds a polygon collider from a sprite's physics shapes. UpdatePolygonCollider only records
 * the sprite. LateUpdate then compares it with the sprite used for the last rebuild and, when they
 * differ, writes one collider path per physics shape, each simplified with the tolerance. Several
 * calls within one frame keep only the last sprite.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Physics.Colliders
{
    /// <summary>
    /// Dynamic collider that generates the hitbox taking the outline of the sprite.
    /// </summary>

    public class SpriteUpdatedCollider : MonoBehaviour
    {
        #region variables

        [Header("Polygon collider")]
        [SerializeField]
        private PolygonCollider2D polygonCollider;

        /// <summary>
        /// Simplification tolerance: larger values drop more outline points, and 0 keeps them all.
        /// </summary>
        [SerializeField]
        [Range(0, 0.1f)]
        private float tolerance = 0.05f;

        /// <summary>
        /// Reused buffers, cleared for each shape, so a rebuild allocates no new lists.
        /// </summary>
        private readonly List<Vector2> points = new List<Vector2>();
        private readonly List<Vector2> pointsToKeep = new List<Vector2>();

        private Sprite previousSprite;
        private Sprite nextSprite;

        #endregion variables
        
        #region public_methods

        public void UpdatePolygonCollider(Sprite sprite)
        {
            nextSprite = sprite;
        }

        #endregion public_methods
        #region unity_methods

        private void LateUpdate()
        {
            UpdatePhysics();
        }

        #endregion unity_methods
        #region private_methods

        private void UpdatePhysics()
        {
            // Same sprite as the last rebuild, so the collider already matches it.
            if (nextSprite == previousSprite)
            {
                previousSprite = nextSprite;
                return;
            }
            
            // A null sprite has no shape, so the collider is left without paths.
            int shapeCount = nextSprite != null ? nextSprite.GetPhysicsShapeCount() : 0;
            // Setting pathCount first drops paths left over from a sprite that had more shapes.
            polygonCollider.pathCount = shapeCount;

            for (int i = 0; i < shapeCount; i++)
            {
                points.Clear();
                pointsToKeep.Clear();
                nextSprite.GetPhysicsShape(i, points);

                LineUtility.Simplify(
                    points,
                    tolerance,
                    pointsToKeep
                );

                polygonCollider.SetPath(i, pointsToKeep);
            }

            previousSprite = nextSprite;
        }
        #endregion  private_methods
    }
}
