/*
 * Editor check for ground pieces. OnValidate fills col from the object's own Collider2D and logs
 * an error if none exists or the layer isn't Ground.
 */
using UnityEngine;

namespace Environment.Objects
{
    public class GroundObject : MonoBehaviour
    {
        [Header("Collider")]
        [SerializeField] private Collider2D col;

        private void OnValidate()
        {
            col = GetComponent<Collider2D>();
            if (col == null) Debug.LogError($"El objeto {gameObject.name} no tiene collider");

            if (gameObject.layer != LayerMask.NameToLayer("Ground"))
                Debug.LogError($"El objecto {gameObject.name} no pertenece a la Layer 'Ground'");
        }
    }
}
