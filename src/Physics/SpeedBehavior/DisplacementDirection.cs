/*
 * Lists the two horizontal directions, Left and Right, with Left as the default value.
 */
namespace Physics.SpeedBehavior
{
    public enum DisplacementDirection
    {
        Left,
        Right
    }
}
