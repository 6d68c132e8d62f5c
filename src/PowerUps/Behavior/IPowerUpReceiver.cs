/*
 * Declares applying a PowerUpEffect to the receiver.
 */
namespace PowerUps.Behavior
{
    public interface IPowerUpReceiver
    {
        void ApplyPowerUp(PowerUpEffect effect);
    }
}
