/*
 * Shows level names in reaction to pointer focus: Enable(true) subscribes SetPanel to every
 * button's OnButtonFocused and Enable(false) removes it, and SetPanel passes each focus change on
 * to the reactive name panel.
 */
using TMPro;
using UIElements.Menu_Scene.Buttons;
using UIElements.Menu_Scene.Panels.LevelNamePanels;
using EventReactiveLevelNamePanel = UIElements.Menu_Scene.Panels.LevelNamePanels.EventReactiveLevelNamePanel;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
    public class OnPointerEnterButtonController : BaseButtonController<OnReactPointerEnterLevelButton>
    {
        [Header("Panel")]
        [SerializeField]
        private EventReactiveLevelNamePanel.LevelNamePanelReactive levelPanel;
        [Header("Text")]
        [SerializeField]
        private TextMeshProUGUI text;

        private void AddListeners(bool value)
        {
            foreach (var levelButton in LevelButtons)
            {
                if (value)
                {
                    levelButton.OnButtonFocused += SetPanel;
                }
                else
                {
                    levelButton.OnButtonFocused -= SetPanel;
                }
            }
        }

        private void SetPanel(object sender, bool status)
        {
            if (status)
            {
                // The sender must be a BaseLevelButton; the text changes only when focus is
                // gained, so on focus lost the panel receives false while the old name stays.
                var level = (sender as BaseLevelButton).Level;
                text.SetText(level.LevelName);
            }
            levelPanel.Execute(status);
        }

        public override void Enable(bool value)
        {
            AddListeners(value);
        }
    }
}
