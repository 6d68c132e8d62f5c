/*
 * Sets the orthographic camera's size once at start so that the width of the camera's view matches
 * the width of a reference rect.
 */
namespace Environment.Controllers
{
    using UnityEngine;

    public class CameraAutoAdjust : MonoBehaviour
    {
        [Header("Camera to control size")]
        [SerializeField]
        private Camera cam;

        [Header("Reference Rect")]
        [SerializeField]
        private RectTransform rect;

        private void Start()
        {
            this.AdjustCamera();
        }

        private void AdjustCamera()
        {
            if (this.cam != null && this.rect != null)
            {
                // Orthographic size is half the view height, and width is height times aspect; for
                // example, width 1920 at aspect 16/9 gives 1080 / 2 = 540.
                this.cam.orthographicSize = this.rect.sizeDelta.x / this.cam.aspect / 2;
            }
            else
            {
                Debug.LogError(this.name + " - Centered rect object not assigned.");
            }
        }
    }
}
