/*
 * Shows or hides the update button to match UpdatesManager: on enable it applies the current
 * HasUpdates value and follows later UpdatesFound events until disabled, and LaunchUpdate passes
 * the click on to the manager.
 */
using TMPro;
using Updaters;
using UnityEngine;

namespace UIElements.Menu_Scene.Buttons
{
    public class UpdateButton : MonoBehaviour
    {
        [SerializeField]
        [Header("UpdateButton")]
        private GameObject button;
        [SerializeField]
        [Header("Text")]
        private TextMeshProUGUI text;

        private void OnEnable()
        {
            // The current value is applied first, so updates found before this was enabled still
            // show.
            ShowButton(UpdatesManager.Instance.HasUpdates);
            UpdatesManager.Instance.UpdatesFound += OnUpdatesFound;
        }

        private void OnDisable()
        {
            UpdatesManager.Instance.UpdatesFound -= OnUpdatesFound;
        }

        private void OnUpdatesFound(object sender, bool val)
        {
            ShowButton(val);
        }

        private void ShowButton(bool val)
        {
            button.SetActive(val);
        }

        public void LaunchUpdate()
        {
            UpdatesManager.Instance.LaunchUpdate();
        }
    }
}
