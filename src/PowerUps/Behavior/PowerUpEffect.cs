/*
 * Base for effect assets that are applied to a target GameObject.
 */
using UnityEngine;

namespace PowerUps.Behavior
{
    public abstract class PowerUpEffect : ScriptableObject
    {
        public abstract void ApplyEffect(GameObject target);
    }
}
