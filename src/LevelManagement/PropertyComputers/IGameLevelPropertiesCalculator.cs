/*
 * Declares computing one GameLevelProperties value from a sequence of levels.
 */
using System.Collections.Generic;

namespace LevelManagement.PropertyComputers
{
    interface IGameLevelPropertiesCalculator 
    {
        GameLevelProperties Compute(IEnumerable<Level> levels);
    }
}
