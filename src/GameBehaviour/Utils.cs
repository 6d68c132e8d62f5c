/*
 * Quits the application; Application.Quit is ignored while running in the Unity editor.
 */
using UnityEngine;

namespace GameBehaviour {
    public static class Utils {
        public static void CloseGame() {
            Application.Quit();
        }
    }
}
