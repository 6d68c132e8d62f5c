using Abstraction.ChainOfResponsability;

namespace UIElements.Menu_Scene.Panels.LevelNamePanels.HighlightedLevelNamePanel
{
    /// <summary>
    /// Base class for the handler of the highlighted level name panel.
    /// </summary>
    public class LevelNamePanelHightlight : MonoBaseHandlerFloat
    {
    }
}
