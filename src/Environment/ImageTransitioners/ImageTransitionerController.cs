/*
 * Plays the level frames. Start builds a BufferedFrameReader from the LevelManager's levels, the
 * current level and a level picker for the current game mode, wires its callbacks, and takes its
 * frame enumerator. Each timed Next pushes one frame to the four transitioners and publishes it
 * through CurrentFrame. Once the reader is loaded, the run ends when the enumerator is exhausted
 * or the endgame controller reports the game finished; either way HasFinished is set.
 */
using System;
using System.Collections.Generic;
using Environment.FrameReaders;
using Environment.ImageSources;
using Environment.ProgressEvents;
using GameBehaviour.RunnerScene;
using GameBehaviour.RunnerScene.Endgame;
using LevelManagement;
using LevelPicker = LevelManagement.LevelPicker;
using UnityEngine;

namespace Environment.ImageTransitioners
{
    public sealed class ImageTransitionerController : BaseTransitionerController
    {
        [SerializeField] private EndgameController endgameController;
        [SerializeField] private RawImageTransitioner backgroundImageTransitioner;
        [SerializeField] private RawImageTransitioner alphaMaskImageTransitioner;
        [SerializeField] private RawImageTransitioner alphaImageTransitioner;
        [SerializeField] private PhysicsSpriteTransitioner physicsSpriteTransitioner;
        [SerializeField] private bool debug;

        private IFrameReader frameReader;
        private IEnumerator<Frame> frameEnumerator;

        public Frame CurrentFrame
        {
            get => currentFrame;
            private set
            {
                currentFrame = value;
                // Raised on every assignment, even when the same frame is set again.
                OnFrameUpdated?.Invoke(this, value);
            }
        }

        public event EventHandler<Frame> OnFrameUpdated;

        private Frame currentFrame;

        public bool IsLoaded
        {
            get => isLoaded;
            set
            {
                // IsLoaded and HasFinished raise their events only on a real change, so repeated
                // ticks after the end fire OnHasFinished once.
                if (isLoaded == value) return;

                isLoaded = value;
                OnLoaded?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> OnLoaded;

        private bool isLoaded;

        public bool HasFinished
        {
            get => hasFinished;
            set
            {
                if (hasFinished == value) return;

                hasFinished = value;
                if (debug) Debug.Log($"Has finished: {value}");

                OnHasFinished?.Invoke(this, value);
            }
        }

        public event EventHandler<bool> OnHasFinished;

        private bool BreakLoop { get; set; }

        private bool hasFinished;

        protected override void Start()
        {
            base.Start();
            if (LevelManager.Instance == null)
            {
                Debug.LogError($"No LevelManager found ImageTransitionerController: {name}");
                enabled = false;
                return;
            }

            // Game end only sets a flag; the next Next call turns it into HasFinished.
            endgameController.OnGameFinished += (_, _) => { BreakLoop = true; };

            if (GameModeManager.Instance == null)
            {
                Debug.LogError($"{name} - Not found an instance of GameModeManager");
                // Returning here leaves frameReader null, so Next returns at once on every tick
                // and no frames are shown.
                return;
            }

            if (frameReader == null) frameReader = GetFrameReader();

            // The reader's level changes go to LevelManager, and its per-frame progress is
            // re-raised as LevelProgressUpdated for brokers and debuggers.
            frameReader.OnNextLevelReached += (sender, nextLevel) => { LevelManager.Instance.SetNextLevel(nextLevel); };
            frameReader.OnFrameChanged += (sender, args) => { OnLevelProgressUpdated(args); };

            frameEnumerator = frameReader.GetFrameEnumerator();
        }

        protected override void Next()
        {
            // Nothing is shown until the reader reports loaded. IsLoaded is only set after this
            // check, so this method sets it to true and never back to false.
            if (frameReader == null || !frameReader.IsLoaded) return;

            IsLoaded = frameReader.IsLoaded;
            if (BreakLoop || !frameEnumerator.MoveNext())
            {
                HasFinished = true;
                return;
            }

            var frame = frameEnumerator.Current;
            SetFrame(frame);
        }

        private void SetFrame(Frame frame)
        {
            backgroundImageTransitioner.SetNext(frame.Background);
            // The alpha mask transitioner receives the background texture, while the alpha
            // transitioner gets the frame's alpha layer.
            alphaMaskImageTransitioner.SetNext(frame.Background);
            alphaImageTransitioner.SetNext(frame.Alpha);
            physicsSpriteTransitioner.SetNext(frame.Physics);

            CurrentFrame = frame;
        }

        private IFrameReader GetFrameReader()
        {
            var currentLevel = LevelManager.Instance.CurrentLevel;
            var levels = LevelManager.Instance.Levels;
            var factory = new LevelPicker.LevelPickerFactory(GameModeManager.Instance.GameMode);

            return new BufferedFrameReader(levels, currentLevel, factory);
        }
    }
}
