// Stand-in for Unity's Application, Time, Debug and Input: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        WindowsServer,
        IPhonePlayer,
        Android,
        WebGLPlayer,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    /// <summary>Player settings; the host sets them.</summary>
    public static class Application
    {
        /// <summary>
        /// Settable here so the host can set them, while in Unity platform, persistentDataPath,
        /// streamingAssetsPath, internetReachability and isEditor are read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Frames per second the loop is paced to; 60 when not above zero.</summary>
        public static int targetFrameRate { get; set; } = -1;

        public static bool isEditor { get; set; }

        /// <summary>Sets EngineHost.QuitRequested.</summary>
        public static void Quit() => EngineHost.RequestQuit();
    }

    public static class Time
    {
        private static double frameTime;
        private static double fixedTime;
        private static float frameDelta;
        private static bool inFixedStep;

        /// <summary>Scaled seconds since the start; inside FixedUpdate the time of the fixed step.</summary>
        public static float time => (float)(inFixedStep ? fixedTime : frameTime);

        /// <summary>Scaled seconds of this frame; inside FixedUpdate the fixed step.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

        public static float unscaledDeltaTime { get; private set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup => (float)EngineHost.clock.Elapsed.TotalSeconds;

        public static int frameCount { get; private set; }

        internal static void BeginFrame(double unscaled)
        {
            frameCount++;
            unscaledDeltaTime = (float)unscaled;
            frameDelta = (float)(unscaled * timeScale);
            frameTime += frameDelta;
        }

        internal static bool NextFixedStep()
        {
            inFixedStep = fixedDeltaTime > 0f && fixedTime + fixedDeltaTime <= frameTime + 1e-9;
            if (inFixedStep)
                fixedTime += fixedDeltaTime;
            return inFixedStep;
        }

        internal static void EndFixedSteps() => inFixedStep = false;

        internal static void Reset()
        {
            frameTime = fixedTime = 0;
            frameDelta = unscaledDeltaTime = 0f;
            inFixedStep = false;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>Writes to standard output.</summary>
    public static class Debug
    {
        /// <summary>
        /// Settable here, whereas Unity's Debug.isDebugBuild is read-only.
        /// </summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) => Console.WriteLine(message ?? "Null");

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));

        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));

        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    /// <summary>
    /// Only these keys exist here, while Unity's KeyCode has many more; these keep Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    /// <summary>
    /// Began is the only phase here, while Unity also has Moved, Stationary, Ended and Canceled.
    /// </summary>
    public enum TouchPhase
    {
        Began,
    }

    /// <summary>
    /// Carries only a phase here, while Unity's Touch also gives position, fingerId and more.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>Keys and touches given by EngineHost.PressKey/Touch, seen during the next frame only.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
        internal static bool pendingTouch;
        private static bool frameTouch;

        public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);

        public static int touchCount => frameTouch ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            // Here the one possible touch always reports Began, whereas Unity reports each
            // finger's current phase.
            return new Touch { phase = TouchPhase.Began };
        }

        internal static void BeginFrame()
        {
            frameKeys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            frameTouch = pendingTouch;
            pendingTouch = false;
        }

        internal static void EndFrame()
        {
            frameKeys.Clear();
            frameTouch = false;
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            pendingTouch = false;
            EndFrame();
        }
    }
}
