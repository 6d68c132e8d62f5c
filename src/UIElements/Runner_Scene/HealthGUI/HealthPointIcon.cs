/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace UIElements.Runner_Scene.HealthGUI
{
    public class HealthPointIcon : MonoBehaviour
    {
    }
}
