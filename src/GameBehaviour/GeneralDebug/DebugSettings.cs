/*
 * Keeps the first DebugSettings as a singleton that survives scene loads and exposes the
 * asset-bundle verbose flag. Later copies are disabled but not destroyed.
 */
using UnityEngine;

namespace GameBehaviour.GeneralDebug
{
	internal class DebugSettings : MonoBehaviour
	{
		[Header("Asset Bundle Load Verbose")]
		[SerializeField] private bool assetBundleLoadVerbose;
		
		public static DebugSettings Instance { get; private set; }

		public bool AssetBundleLoadVerbose => assetBundleLoadVerbose;

		public void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(this);
			}
			else
			{
				enabled = false;
			}
		}
	}
}
