using Environment.ImageTransitioners;
using UnityEngine;

namespace Environment.ProgressEvents
{
    /// <summary>
    /// Logs each progress update when the toggle is on, and only in the editor or development
    /// builds.
    /// </summary>
    public class ProgressEventDebugger : MonoBehaviour
    {
        [SerializeField] private bool debug;
        [SerializeField] private BaseTransitionerController transitionController;

        private void OnEnable()
        {
            transitionController.LevelProgressUpdated += (_, args) => { ReportProgress(args); };
        }

        private void OnDisable()
        {
            transitionController.LevelProgressUpdated -= (_, args) => { ReportProgress(args); };
        }

        private void ReportProgress(LevelFrameProgressArgs args)
        {
            if (debug && (Application.isEditor || Debug.isDebugBuild)) Debug.Log(args.ToString());
        }
    }
}
