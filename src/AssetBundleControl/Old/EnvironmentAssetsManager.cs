/*
 * Holds three serialized image sources behind read-only properties and a static Instance:
 * background and alpha textures, and physics sprites. The first instance to wake is kept across
 * scene loads. Any later instance logs a warning and destroys its whole GameObject, not just the
 * component.
 */
using AssetBundleControl;
using Environment.ImageSources.Sources;
using UnityEngine;

namespace AssetBundleControl.Old
{
    public class EnvironmentAssetsManager : MonoBehaviour, Abstraction.ILoadable
    {
        public bool IsLoaded { get; private set; }
        
        public event System.EventHandler OnLoaded;

        [SerializeField] 
        private ItemSource<Texture2D> backgroundSource;
        [SerializeField]
        private ItemSource<Texture2D> alphaSource;
        [SerializeField]
        private ItemSource<Sprite> physicsSource;

        public ItemSource<Texture2D> BackgroundSource => backgroundSource;
        public ItemSource<Texture2D> AlphaSource => alphaSource;
        public ItemSource<Sprite> PhysicsSource => physicsSource;

        public static EnvironmentAssetsManager Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                // DontDestroyOnLoad on the component keeps its GameObject alive across scene
                // loads.
                DontDestroyOnLoad(this);
            }
            else
            {
                Debug.LogWarning("Ya hay una instancia de EnvironmentAssetsManager");
                Destroy(gameObject);
            }
        }
    }
}
