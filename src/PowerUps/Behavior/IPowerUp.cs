/*
 * Declares one method that switches a power-up on or off by a bool.
 */
namespace PowerUps.Behavior
{
    public interface IPowerUp
    {
        void Activate(bool value);
    }
}
