/*
 * Endgame condition met when the player dies: the damageable's OnKill is forwarded as
 * OnConditionMet. IsEndgameConditionMet reads IsDead live instead of a stored flag.
 */
using System;
using Player.Lifetime;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame
{
	public class PlayerKilledConditionChecker : BaseMonoEndgameConditionChecker
	{

		[Header("Player Damager")]
		[SerializeField] private BaseDamageable playerDamage;

		public override event EventHandler OnConditionMet;

		private void Start()
		{
			// The subscription lasts from Start until OnDestroy.
			playerDamage.OnKill += OnPlayerKilled;
		}

		private void OnDestroy()
		{
			playerDamage.OnKill -= OnPlayerKilled;
		}

		private void OnPlayerKilled(object sender, EventArgs args)
		{
			OnConditionMet?.Invoke(this, EventArgs.Empty);
		}

		public override bool IsEndgameConditionMet()
		{
			return playerDamage.IsDead;
		}
	}
}
