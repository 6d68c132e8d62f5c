/*
 * Pauses with Time.timeScale 0 and resumes with 1, discarding any earlier scale.
 */
using UnityEngine;

namespace GameBehaviour.Pausing
{
	internal class ZeroTimeScalePauser : IPauser
	{
		public void Pause(bool value)
		{
			Time.timeScale = value ? 0 : 1;
		}
	}
}
