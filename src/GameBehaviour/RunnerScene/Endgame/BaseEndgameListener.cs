/*
 * Base for components that react to the end of the game. Start subscribes to the serialized
 * controller's OnGameFinished, OnDestroy unsubscribes, and each event is forwarded to the
 * subclass's OnGameFinished. Overrides of Start or OnDestroy must call the base version, or the
 * subscription is lost.
 */
using System;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame {
    public abstract class BaseEndgameListener : MonoBehaviour {

        [SerializeField] private BaseEndgameController endgameController;

        protected abstract void OnGameFinished();

        protected virtual void Start() {
            endgameController.OnGameFinished += HandleGameFinished;
        }

        protected virtual void OnDestroy() {
            endgameController.OnGameFinished -= HandleGameFinished;
        }

        private void HandleGameFinished(object sender, EventArgs args) {
            OnGameFinished();
        }
    }
}
