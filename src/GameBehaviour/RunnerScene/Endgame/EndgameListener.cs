/*
 * Exposes the end of the game as a UnityEvent, so responses wired in the inspector run when it
 * finishes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GameBehaviour.RunnerScene.Endgame {
    public class EndgameListener : BaseEndgameListener {

        [SerializeField] private UnityEvent onGameFinished;

        protected override void OnGameFinished() {
            onGameFinished?.Invoke();
        }
    }
}
