/*
 * Polls input every frame and turns key presses or a first touch into overridable action methods,
 * which by default only log when debug is on. Start copies the serialized checker into
 * HandlerChecker, and every Update asks it first, skipping all input when CanHandle returns false.
 * The platform decides the path: Android reads touches; Windows players, WebGL players and the
 * editor read the keyboard; any other platform reads nothing.
 */
using UnityEngine;

namespace Inputs {
    public class InputManager : MonoBehaviour {

        [Header("Enable Debug Mode")]
        [SerializeField] private bool enableDebug;

        [Header("Handler Checker")]
        [SerializeField] protected Inputs.HandlerCheckers.BaseHandlerCheckerInput handlerChecker;
        protected Inputs.HandlerCheckers.IHandlerChecker HandlerChecker { get; set; }

        void Start() {
            // The serialized checker must be assigned, because HandleInput dereferences it every
            // frame.
            HandlerChecker = handlerChecker;
        }

        void Update() {
            HandleInput();
        }

        private void HandleInput() {
            if(!HandlerChecker.CanHandle()) {
                return;
            }

            // Android is tested first, so it never reaches the keyboard path. The editor branch
            // covers play mode on any host platform.
            if (Application.platform == RuntimePlatform.Android) {
                HandleAndroidInput();
            } else if(Application.platform == RuntimePlatform.WindowsPlayer || 
                Application.platform == RuntimePlatform.WebGLPlayer) {
                HandleDesktopInput();
            } else if (Application.isEditor) {
                HandleDesktopInput();
            }
        }

        protected virtual void HandleAndroidInput() {
            // Only the first touch is read, and only on the frame it begins, so a held finger
            // fires once.
            if (Input.touchCount > 0)
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    MainActionButtonDown();
        }

        protected virtual void HandleDesktopInput() {
            // The key checks are independent, so several keys pressed in the same frame each fire
            // their action.
            if (Input.GetKeyDown(KeyCode.Space)) {
                MainActionButtonDown();
            }
            if (Input.GetKeyDown(KeyCode.KeypadEnter)) {
                SecondMainActionButtonDown();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                RightActionButtonDown();
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                LeftActionButtonDown();
            }
            if (Input.GetKeyDown(KeyCode.Escape)) {
                EscapeButtonDown();
            }
        }

        /// <summary>
        /// Subclasses override these hooks to act; the base versions only log when debug is on.
        /// </summary>
        protected virtual void MainActionButtonDown() {
            if (enableDebug)
                Debug.Log(gameObject.name + ": MainActionButtonDown");
        }

        protected virtual void SecondMainActionButtonDown() {
            if (enableDebug)
                Debug.Log(gameObject.name + ": SecondMainActionButtonDown");
        }

        protected virtual void RightActionButtonDown() {
            if (enableDebug)
                Debug.Log(gameObject.name + ": RightActionButtonDown");
        }

        protected virtual void LeftActionButtonDown() {
            if (enableDebug)
                Debug.Log(gameObject.name + ": LeftActionButtonDown");
        }

        protected virtual void EscapeButtonDown() {
            if (enableDebug)
                Debug.Log(gameObject.name + ": EscapeButtonDown");
        }
    }
}
