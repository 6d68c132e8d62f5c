namespace Environment.FrameReaders
{
    using System;
    using System.Collections.Generic;
    using Environment.ImageSources;
    using Environment.ProgressEvents;
    using LevelManagement;
    using LevelManagement.LevelPicker;
    using UnityEngine;

    /// <summary>
    /// Represents a <see cref="IFrameReader"/> which loads the next level when it has loaded the current one
    /// </summary>
    public class FrameReader : IFrameReader
    {
        /// <summary>
        /// initialLevel must not be null; it starts loading here, but no next level is preloaded.
        /// </summary>
        public FrameReader(IEnumerable<Level> levels, Level initialLevel, LevelPickerFactory levelPickerFactory)
        {
            this.levelPickerFactory = levelPickerFactory;
            this.Levels = levels;
            this.CurrentLevel = initialLevel;
            this.CurrentLevel.FrameAssets.StartLoading();
        }

        /// <summary>
        /// Gets the controlled level
        /// </summary>
        protected Level CurrentLevel { get; set; }
        /// <summary>
        /// Gets the number of the current frame
        /// </summary>
        private int CurrentFrame { get; set; }
        /// <summary>
        /// Gets the total number of frames of the controlled level
        /// </summary>
        private int CurrentLevelFrames { get; set; }
        /// <summary>
        /// Gets the total passed frames
        /// </summary>
        private int CurrentTotalFrames { get; set; }
        protected IEnumerable<Level> Levels { get; }
        private readonly LevelPickerFactory levelPickerFactory;

        /// <summary>
        /// Returns if the next screens has been loaded
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                if (this.CurrentLevel == null)
                {
                    return true;
                }
                return CurrentLevel.FrameAssets.AllItemsLoaded();
            }
        }

        /// <summary>
        /// Returns an enumerator of the frame items.
        /// </summary>
        public IEnumerator<ImageSources.Frame> GetFrameEnumerator()
        {
            // A null level from the picker ends the enumeration.
            while (this.CurrentLevel != null)
            {
                var currentFrames = this.CurrentLevel.FrameAssets.GetItems().GetEnumerator();
                this.SetCurrentLevelData();
                while (currentFrames.MoveNext())
                {
                    yield return currentFrames.Current;
                    LevelFrameProgressArgs frameProgressArgs = new()
                    {
                        CurrentLevelFrame = CurrentLevel == null ? 0 : this.CurrentFrame++,
                        Level = this.CurrentLevel,
                        LevelTotalFrames = this.CurrentLevelFrames,
                        TotalFrame = this.CurrentTotalFrames++
                    };
                    this.OnFrameChanged?.Invoke(this, frameProgressArgs);
                }
                Level newLevel = this.levelPickerFactory.GetLevelPicker(this.Levels, this.CurrentLevel).GetNextLevel();
                // If the picker returns the same level, it replays without being unloaded or
                // reloaded.
                if (newLevel != this.CurrentLevel)
                {
                    if(newLevel != null)
                    {
                        // The next level starts loading only once the current one is finished, so
                        // its first frames may still be loading.
                        newLevel.FrameAssets.StartLoading();
                    }
                    this.CurrentLevel.FrameAssets.StartUnloading();
                    this.CurrentLevel = newLevel;
                }
                // Fires after the switch and also for a replayed level; it can pass null at the
                // end.
                OnNextLevelReached?.Invoke(this, CurrentLevel);
            }
        }

        /// <summary>
        /// Sets the total number of frames of the controlled level
        /// </summary>
        private void SetCurrentLevelData()
        {
            this.CurrentFrame = 0;
            if(this.CurrentLevel != null)
            {
                this.CurrentLevelFrames = CurrentLevel.FrameAssets.GetNumberOFItems();
            }
            else
            {
                this.CurrentLevelFrames = 0;
            }
        }

        public event EventHandler<Level> OnNextLevelReached;
        public event EventHandler<LevelFrameProgressArgs> OnFrameChanged;
    }
}
