/*
 * Keeps a text showing the distance from a distance counter, refreshing it on each
 * OnDistanceUpdated event while the component is enabled.
 */
using LevelManagement.DistanceCounters;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.DistanceTexts
{
    /// <summary>
    /// Base class for distance texts.
    /// </summary>
    public class BaseDistanceText : MonoBehaviour
    {
        [SerializeField]
        private BaseDistanceCounterController distanceCounter;

        [SerializeField]
        private TextMeshProUGUI text;

        private void OnEnable()
        {
            // The subscription follows the enabled state and is removed again in OnDisable.
            distanceCounter.OnDistanceUpdated += OnDistanceUpdated;
        }

        private void OnDisable()
        {
            distanceCounter.OnDistanceUpdated -= OnDistanceUpdated;
        }

        private void OnDistanceUpdated(object sender, float dist)
        {
            UpdateUI(dist);
        }

        protected virtual void UpdateUI(float distance)
        {
            // Kilometers
            float km = (distance / 1000.0f);

            // Meters become kilometers with three decimals and a Spanish comma separator, so
            // 12345.6 shows as "PK+12,346".
            text.text = "PK+" + km.ToString("F3", System.Globalization.CultureInfo.CreateSpecificCulture("es-ES"));
        }
    }
}
