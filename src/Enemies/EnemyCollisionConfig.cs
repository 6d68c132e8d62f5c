/*
 * Turns off 2D physics collisions between objects that share this object's layer, once at start.
 */
namespace Enemies
{
    using UnityEngine;

    public class EnemyCollisionConfig : MonoBehaviour
    {
        private void Start()
        {
            int enemiesLayer = this.gameObject.layer;
            Physics2D.IgnoreLayerCollision(enemiesLayer, enemiesLayer, true);
        }
    }
}
