/*
 * Logs every progress update from a transitioner controller while this component is enabled.
 * Output needs the debug flag and appears only in the editor or development builds.
 */
using Environment.ImageTransitioners;
using UnityEngine;

namespace Environment.ProgressEvents
{
    public class ProgressEventDebugger : MonoBehaviour
    {
        [SerializeField] private bool debug;
        [SerializeField] private BaseTransitionerController transitionController;

        private void OnEnable()
        {
            transitionController.LevelProgressUpdated += ReportProgress;
        }

        private void OnDisable()
        {
            transitionController.LevelProgressUpdated -= ReportProgress;
        }

        private void ReportProgress(object _, LevelFrameProgressArgs args)
        {
            if (debug && (Application.isEditor || Debug.isDebugBuild)) Debug.Log(args.ToString());
        }
    }
}
