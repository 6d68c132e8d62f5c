/*
 * Level asset authored in the inspector, holding an index, a display name and the asset-bundle
 * frame source. The values are exposed through getters only. Other code identifies levels by
 * comparing these asset references, for example as dictionary keys or in table lookups.
 */
using Environment.ImageSources;
using UnityEngine;

namespace LevelManagement {
    [CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/Level")]
    public class Level : ScriptableObject {
        [Header("Basic info")]
        [SerializeField] private int levelIndex;

        [Header("Level name")]
        [SerializeField] private string levelName;

        [Header("Frame Assets")]
        [SerializeField] private AssetBundleFrameSource frameAssets;

        public int LevelIndex { get { return levelIndex; } }
        public string LevelName { get { return levelName; } }
        public AssetBundleFrameSource FrameAssets { get { return frameAssets; } }
    }
}
