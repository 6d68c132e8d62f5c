/*
 * Applies the target frame rate once, from the first GeneralSettings to wake, which then survives
 * scene loads. Later copies return early, so their targetFPS is ignored.
 */
using UnityEngine;

namespace GameBehaviour.GeneralSettings
{
	internal class GeneralSettings : MonoBehaviour
	{
		[Header("Target FPS")]
		[SerializeField] [Range(20, 60)] private int targetFPS = 30;

		public static GeneralSettings Instance { get; private set; }

		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(this);
			}
			else
			{
				return;
			}

			ApplyInitialConfig();
		}

		private void ApplyInitialConfig()
		{
			Application.targetFrameRate = targetFPS;
		}
	}
}
