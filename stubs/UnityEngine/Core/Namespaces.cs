// Stand-in for Unity's SceneManagement, EventSystems, PlayerLoop and Gizmos members the scripts use: written for this project from its callers; not Unity's code.
namespace UnityEngine
{
    /// <summary>Editor drawing; does nothing here.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame: non-persistent objects are destroyed, then the registered builder runs.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.PlayerLoop
{
    /// <summary>Only here so that the namespace exists for the scripts that import it.</summary>
    public struct Initialization { }
}
