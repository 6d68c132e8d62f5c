/*
 * Holds a power-up supplied by subclasses; Activate forwards the value to it, then can destroy the
 * holding GameObject.
 */
using UnityEngine;

namespace PowerUps.Behavior
{
    public abstract class BasePowerUpObjectContainer : MonoBehaviour
    {
        [SerializeField]
        private bool destroyOnTrigger;

        public abstract IPowerUp GetPowerUp();

        public void Activate(bool value)
        {
            GetPowerUp().Activate(value);

            if (destroyOnTrigger)
            {
                Destroy(gameObject);
            }
        }
    }
}
