/*
 * Player health that ignores all damage while the game mode is Discovery; healing is unchanged.
 */
namespace Player.Lifetime
{
    public class PlayerDamageable : BaseDamageable
    {
        public override void Damage(int damage)
        {
            if (LevelManagement.GameModeManager.Instance.GameMode != GameMode.Discovery)
            {
                base.Damage(damage);
            }
        }
    }
}
