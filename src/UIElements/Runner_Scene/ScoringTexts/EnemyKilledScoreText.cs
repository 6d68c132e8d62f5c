using Assets.Scripts.Utils;
using TMPro;
using UnityEngine;

namespace UIElements.Runner_Scene.ScoringTexts
{
    /// <summary>
    /// Floating text with the points of a killed enemy. It rises and fades out, then destroys its
    /// object.
    /// </summary>
    public class EnemyKilledScoreText : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text text;

        [SerializeField]
        [Range(0, 10)]
        private float duration = 1;

        [SerializeField]
        [Range(0, 50)]
        private float floatHeight = 5;

        /// <summary>
        /// Shows "+score" and starts the animation; the object is destroyed when the fade ends.
        /// </summary>
        public void SetScoreText(int score)
        {
            text.text = "+" + score;
            float startY = transform.position.y;
            LeanTween.value(gameObject, y =>
            {
                Vector3 position = transform.position;
                position.y = y;
                transform.position = position;
            }, startY, startY + floatHeight, duration);
            text.Alpha(duration, 1, 0).setOnComplete(() => Destroy(gameObject));
        }
    }
}
