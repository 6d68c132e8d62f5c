using UnityEngine;

namespace PowerUps.Behavior
{
    /// <summary>
    /// Container whose power-up is the PowerUp pickup it references.
    /// </summary>
    public class PowerUpObjectContainer : BasePowerUpObjectContainer
    {
        [SerializeField]
        private PowerUp powerUp;

        public override IPowerUp GetPowerUp()
        {
            return powerUp;
        }
    }
}
