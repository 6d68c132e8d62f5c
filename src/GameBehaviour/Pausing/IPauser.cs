/*
 * Declares one method that turns pausing on or off by a bool.
 */
namespace GameBehaviour.Pausing
{
    interface IPauser
    {
        void Pause(bool value);
    }
}
