/// <summary>
/// Lists properties by lowercase name, covering position and its axes in plain and local forms,
/// plus scale and color.
/// </summary>
public enum LeanProp
{
    position,
    localPosition,
    x,
    y,
    z,
    localX,
    localY,
    localZ,
    scale,
    color,
}
