using Abstraction.ChainOfResponsability;
namespace UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel
{
    /// <summary>
    /// Base class for the panel that reacts to the event when a different
    /// level is focused, so it will change the level name panel content.
    /// </summary>
    public class LevelNamePanelReactive : MonoBaseHandlerBool
    {
    }
}
