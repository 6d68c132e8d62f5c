namespace LevelManagement.DistanceCounters
{
    /// <summary>
    /// Distance increment for the given level.
    /// </summary>
    public interface IDistanceCalculator
    {
        float GetDistIncr(Level level);
    }
}
