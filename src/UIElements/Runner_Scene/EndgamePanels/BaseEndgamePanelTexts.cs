/*
 * Writes the run's total distance into the endgame panel when RefreshUI is called, and a subclass
 * can extend it with more texts.
 */
using LevelManagement.DistanceCounters;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class BaseEndgamePanelTexts : MonoBehaviour
    {
        [Header("Controllers")]
        [SerializeField]
        private BaseDistanceCounterController distanceCalculatorController;

        [Header("UI Elements")]
        [SerializeField]
        private TextMeshProUGUI distanceText;

        public virtual void RefreshUI()
        {
            float dist = distanceCalculatorController.Distance / 1000.0f;
            // Uses the current culture; with a point as decimal separator, 2500 becomes "Total
            // Distance: 2.500 km".
            distanceText.text = string.Format("Total Distance: {0:F3} km", dist);
        }
    }
}
