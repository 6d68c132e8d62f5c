using System.Collections.Generic;

namespace LevelManagement
{
    /// <summary>
    /// Holds a frame count and a map from Level to an integer key.
    /// </summary>
    internal class GameLevelProperties
    {
        /// <summary>
        /// Total Frames that have been passed by this gameobject
        /// </summary>
        public int TotalFrames { get; set; }

        public Dictionary<Level, int> LevelPKDict { get; set; } = new Dictionary<Level, int>();
    }
}
