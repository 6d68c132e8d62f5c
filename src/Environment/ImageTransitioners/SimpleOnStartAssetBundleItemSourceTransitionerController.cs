/*
 * Base for controllers that cycle through one asset-bundle item source on the timed tick. Start
 * begins the load and OnDestroy starts the unload. Each Next advances the enumerator and hands the
 * item to the subclass's SetItem. IsLoaded mirrors the source's load state and raises OnLoaded on
 * each change.
 */
using System;
using System.Collections.Generic;
using Environment.ImageSources.Sources;
using UnityEngine;

namespace Environment.ImageTransitioners
{
    public abstract class
        SimpleOnStartAssetBundleItemSourceTransitionerController<T> : BaseTransitionerController where T : UnityEngine.Object
    {
        [SerializeField] private AssetBundleItemSource<T> itemSource;

        private bool isLoaded;

        public bool IsLoaded
        {
            get => isLoaded;
            set
            {
                if (isLoaded == value) return;

                isLoaded = value;
                OnLoaded?.Invoke(this, value);
            }
        }

        /// <summary>
        /// This is a public delegate field, not an event, so outside code can also invoke or
        /// overwrite it.
        /// </summary>
        public EventHandler<bool> OnLoaded;

        protected override void Start()
        {
            base.Start();
            IsLoaded = false;
            itemSource.StartLoadAssetBundle();

            itemsEnumerator = itemSource.GetItems().GetEnumerator();
        }

        private void OnDestroy()
        {
            itemSource.StartUnloadAssetBundle();
        }

        private IEnumerator<T> itemsEnumerator;

        protected override void Next()
        {
            // The bundle loads asynchronously, so the enumerator taken in Start ends after the
            // default item; it is taken again once the bundle is loaded.
            if (!IsLoaded && itemSource.IsLoaded) itemsEnumerator = itemSource.GetItems().GetEnumerator();
            IsLoaded = itemSource.IsLoaded;
            // When the enumerator is exhausted nothing is set, so the last item stays shown.
            if (itemsEnumerator.MoveNext()) SetItem(itemsEnumerator.Current);
        }

        protected abstract void SetItem(T item);
    }
}
