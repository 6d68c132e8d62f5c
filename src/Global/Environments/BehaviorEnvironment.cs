/*
 * Lists the two values Touchable and Pointable, so the default value zero is Touchable.
 */
namespace Global.Environments
{
    public enum BehaviorEnvironment
    {
        Touchable,
        Pointable
    }
}
