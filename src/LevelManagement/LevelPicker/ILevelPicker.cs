/*
 * Declares a method that returns the next Level to use.
 */
namespace LevelManagement.LevelPicker
{
    public interface ILevelPicker
    {
        Level GetNextLevel();
    }
}
