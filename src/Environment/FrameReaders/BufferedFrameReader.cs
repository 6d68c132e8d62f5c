namespace Environment.FrameReaders
{
    using System;
    using System.Collections.Generic;
    using Environment.ImageSources;
    using Environment.ImageSources.Sources;
    using Environment.ProgressEvents;
    using LevelManagement;
    using LevelManagement.LevelPicker;
    using UnityEngine;

    /// <summary>
    /// Represents a <see cref="IFrameReader"/> which always has the next level loading
    /// </summary>
    public class BufferedFrameReader : IFrameReader
    {
        /// <summary>
        /// Init runs here, so the initial level and its successor start loading on construction;
        /// initialLevel must not be null.
        /// </summary>
        public BufferedFrameReader(IEnumerable<Level> levels, Level initialLevel, LevelPickerFactory levelPickerFactory)
        {
            this.levels = levels;
            this.CurrentLevel = initialLevel;
            this.levelPickerFactory = levelPickerFactory;
            this.Init();
        }

        /// <summary>
        /// Gets the controlled level
        /// </summary>
        private Level CurrentLevel { get; set; }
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
        private int CurrentTotalFrame { get; set; }

        /// <summary>
        /// Gets the next <see cref="Level"/>
        /// </summary>
        private Level NextLevel { get; set; }
        private readonly IEnumerable<Level> levels;
        private readonly LevelPickerFactory levelPickerFactory;

        /// <summary>
        /// Returns if the next screens has been loaded
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                // With no current level there is nothing left to wait on, so this reports loaded.
                if (this.CurrentLevel == null)
                {
                    return true;
                }
                return CurrentLevel.FrameAssets.AllItemsLoaded();
            }
        }

        public event EventHandler<Level> OnNextLevelReached;
        public event EventHandler<LevelFrameProgressArgs> OnFrameChanged;

        private void Init()
        {
            // Obtain new next level from factory
            ILevelPicker levelPicker = this.levelPickerFactory.GetLevelPicker(this.levels, this.CurrentLevel);
            // The next level is picked at once so it can preload while the current one plays.
            this.NextLevel = levelPicker.GetNextLevel();

            // Call the load method on the current level and the next level in the factory, to be sure they have been started loading
            this.CurrentLevel.FrameAssets.StartLoading();
            if (this.NextLevel != null)
            {
                this.NextLevel.FrameAssets.StartLoading();
            }
        }

        /// <summary>
        /// Advances to the preloaded level and picks and preloads the one after it.
        /// </summary>
        private void SetNextLevel()
        {
            Level previousLevel = this.CurrentLevel;
            this.CurrentLevel = this.NextLevel;

            // Set new next level
            var levelPicker = this.levelPickerFactory.GetLevelPicker(this.levels, this.CurrentLevel);
            this.NextLevel = levelPicker.GetNextLevel();

            // If has skipped a level or continued the same level, we have to ensure not unload that level (it could be the NEXT level...)
            if (previousLevel != this.CurrentLevel && previousLevel != this.NextLevel)
            {
                previousLevel.FrameAssets.StartUnloading();
            }
            // The new next level starts loading also when the previous level is kept.
            if (this.NextLevel != null)
            {
                this.NextLevel.FrameAssets.StartLoading();
            }
        }

        /// <summary>
        /// Sets the total number of frames of the controlled level
        /// </summary>
        private void SetCurrentLevelData()
        {
            this.CurrentFrame = 0;
            if (this.CurrentLevel != null)
            {
                this.CurrentLevelFrames = CurrentLevel.FrameAssets.GetNumberOFItems();
            }
            else
            {
                this.CurrentLevelFrames = 0;
            }
        }

        /// <summary>
        /// Returns an enumerator of the frame items of the current and following levels
        /// </summary>
        public IEnumerator<ImageSources.Frame> GetFrameEnumerator()
        {
            // Infinite loop
            do
            {
                // Activate and pass the level to event
                this.OnNextLevelReached?.Invoke(this, CurrentLevel);

                // Items are fetched before SetCurrentLevelData, so the frame total is read after
                // enumeration has been set up.
                var currentFrames = this.CurrentLevel.FrameAssets.GetItems().GetEnumerator();
                SetCurrentLevelData();
                while (currentFrames.MoveNext())
                {
                    // Progress is reported after the consumer resumes, so the event for a frame
                    // fires when the following frame is requested.
                    yield return currentFrames.Current;

                    LevelFrameProgressArgs frameProgressArgs = new()
                    {
                        CurrentLevelFrame = CurrentLevel == null ? 0 : this.CurrentFrame++,
                        Level = this.CurrentLevel,
                        LevelTotalFrames = this.CurrentLevelFrames,
                        TotalFrame = this.CurrentTotalFrame++
                    };
                    this.OnFrameChanged?.Invoke(this, frameProgressArgs);
                }
                // Activate on next (so the screens are continuos) the function to call the level change event
                this.SetNextLevel();
            }
            while (this.CurrentLevel != null);
        }
    }
}
