/*
 * Keeps a game-finished flag that, when it goes from false to true, raises OnGameFinished once for
 * that change. Assigning the same value again is ignored. EndGame is the public shortcut for
 * setting it.
 */
using System;
using UnityEngine;

namespace GameBehaviour.RunnerScene.Endgame {
    public abstract class BaseEndgameController : MonoBehaviour, IEndgameController {

        public event EventHandler OnGameFinished;
        private bool isGameFinished;
        public bool IsGameFinished {
            get { return isGameFinished; }
            set {
                if (isGameFinished == value)
                    return;
                isGameFinished = value;
                if (value) {
                    OnGameFinished?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void EndGame() {
            IsGameFinished = true;
        }
    }
}
