/*
 * Progress of one shown frame: its level, its index within the level, the level's frame count and
 * the running total. ToString reads Level.LevelName, so Level must be set.
 */
using LevelManagement;

namespace Environment.ProgressEvents
{
    public class LevelFrameProgressArgs
    {
        public Level Level { get; set; }
        public int CurrentLevelFrame { get; set; }
        public int LevelTotalFrames { get; set; }
        public int TotalFrame { get; set; }

        public override string ToString()
        {
            return $"Level: {Level.LevelName} - Current level frame: {CurrentLevelFrame} - " +
                   $"Level Total Frames: {LevelTotalFrames} - Total Frames: {TotalFrame}";
        }
    }
}
