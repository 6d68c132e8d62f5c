/*
 * Gives a UI event a target that calls GameBehaviour.Utils.CloseGame.
 */
using GameBehaviour;
using UnityEngine;

namespace UIElements.General.Common
{
    public class CloseButton : MonoBehaviour
    {
        public void CloseGame()
        {
            GameBehaviour.Utils.CloseGame();
        }
    }
}
