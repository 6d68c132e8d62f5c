/*
 * Lazily created global pause state. Pause always forwards to a ZeroTimeScalePauser and then
 * updates IsPaused. OnPaused is raised only when the value changes, so pausing twice fires one
 * event.
 */
using System;
using UnityEngine;

namespace GameBehaviour.Pausing
{
	internal class PauserManager
	{
		private static PauserManager instance;

		private readonly IPauser pauser;

		public static PauserManager Instance => instance ?? (instance = new PauserManager());

		private bool isPaused;

		public bool IsPaused
		{
			get => isPaused;
			set
			{
				if (isPaused == value) return;

				isPaused = value;
				OnPaused?.Invoke(this, value);
			}
		}

		public event EventHandler<bool> OnPaused;

		private PauserManager()
		{
			pauser = new ZeroTimeScalePauser();
		}

		public void Pause(bool value)
		{
			pauser.Pause(value);
			IsPaused = value;
		}
	}
}
