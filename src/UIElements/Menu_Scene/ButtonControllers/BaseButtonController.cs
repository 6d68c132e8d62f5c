/*
 * Generic base for menu button controllers: holds an inspector-set array of buttons of type T as
 * LevelButtons and leaves switching on and off to subclasses' Enable.
 */
using UIElements.Menu_Scene.Buttons;
using UnityEngine;

namespace UIElements.Menu_Scene.ButtonControllers
{
    public abstract class BaseButtonController<T> : MonoBehaviour where T : BaseLevelButton
    {
        [SerializeField]
        [Header("Buttons Parent")]
        private Transform buttonsParent;
        [SerializeField]
        [Header("Buttons")]
        private T[] levelButtons;
        public T[] LevelButtons { get => levelButtons; }

        public abstract void Enable(bool value);

    }
}
