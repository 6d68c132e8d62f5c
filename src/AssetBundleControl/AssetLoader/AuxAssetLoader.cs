using UnityEngine;

namespace AssetBundleControl.AssetLoader
{
    /*
     * This class is used to perform the loading of the models. Since they can be loaded in places where there is no Monobehaviour of the game,
     * this class allows you to perform various Monobehaviour actions such as coroutines, or just instantiate a prefab.
     *
     */
    public class AuxAssetLoader : MonoBehaviour
    {
        /// <summary>
        /// Holds the first instance that woke. Coroutines for objects that are not MonoBehaviours
        /// run on it.
        /// </summary>
        public static AuxAssetLoader? Instance { get; private set; } = null;
        
        // Singleton contructor. It assings this class to the static instance
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Duplicates are only disabled, not destroyed, and Instance keeps pointing at the
                // first one.
                enabled = false;
            }
        }
    }
}
