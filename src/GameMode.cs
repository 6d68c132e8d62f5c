/// <summary>
/// Lists the game modes, with None as the default value zero.
/// </summary>
public enum GameMode
{
    None,
    Discovery,
    Competition
}
