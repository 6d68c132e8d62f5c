using LevelManagement.LevelPicker;

namespace UIElements.Runner_Scene.EndgamePanels
{
    /// <summary>
    /// Panel shown after the Discover mode ends.
    /// </summary>
    public class DiscoverEndgamePanel : BaseEndgamePanel
    {
    }
}
