using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UIElements.General.LoadingViews
{
    /// <summary>
    /// Scaffolding for loading views
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class LoadingView<T> : MonoBehaviour where T : UnityEngine.Object
    {
        [SerializeField]
        [Header("Prefab")]
        private T itemPrefab;
        [SerializeField]
        [Header("UI Elements")]
        private RectTransform panel;
        [SerializeField]
        private Transform loadTransform;
        [SerializeField]
        private Transform contentTransform;
        [SerializeField]
        [Range(-1, 1)]
        [Header("Parameters")]
        private float loadOffset = 1.25f;
        [SerializeField]
        private int itemsPerLoad = 5;
        
        [SerializeField]
        [Header("Debug")]
        private bool debug;

        /// <summary>
        /// Set to false after a short page, which stops further loads.
        /// </summary>
        protected bool CanLoad { get; set; }  = true;
        private List<T> LoadedItems { get; set; } = new List<T>();

        /// <summary>
        /// Procedure that loads items from external source
        /// </summary>
        /// <param name="skip">Number of object to skip</param>
        /// <param name="limit">Number of objects to load</param>
        /// <param name="onLoadedCallback">Callback with the retrieved objects</param>
        /// <returns></returns>
        protected abstract IEnumerator LoadItemsCoroutine(int skip, int limit, Action<IEnumerable<T>> onLoadedCallback);

        private Coroutine LoadCoroutine { get; set; } = null;
        private bool IsLoading { get => LoadCoroutine != null; }

        private void Update()
        {
            if (!CanLoad || IsLoading) return;

            // Triggers when the marker's negated world y is below the panel height scaled by 1 +
            // loadOffset; e.g. height 800 and offset 0.25 give 1000.
            if (-loadTransform.transform.position.y < panel.sizeDelta.y * (1 + loadOffset))
            {
                if (debug)
                    Debug.Log($"Cargando datos {LoadedItems.Count} a {LoadedItems.Count + itemsPerLoad}");
                // skip equals the number of items already loaded, so each request starts where the
                // last one ended.
                LoadCoroutine = StartCoroutine(LoadItemsCoroutine(LoadedItems.Count, itemsPerLoad, (x) => OnLoadedDataCallback(x)));
            }
        }
        
        /// <summary>
        /// Base function that instantiates a new item in the content panel
        /// </summary>
        /// <returns></returns>
        protected T InstantiateNewItem()
        {
            return Instantiate(itemPrefab, contentTransform);
        }

        /// <summary>
        /// Function that process the callback of newly loaded items
        /// </summary>
        /// <param name="loadedItems"></param>
        private void OnLoadedDataCallback(IEnumerable<T> loadedItems)
        {
            int numInternalItemsBeforeLoad = LoadedItems.Count;
            LoadedItems.AddRange(loadedItems);
            int numLoadedItems = LoadedItems.Count - numInternalItemsBeforeLoad;
            if (numLoadedItems < itemsPerLoad)
            {
                CanLoad = false; // There was no next page in this case
            }
            if (debug)
                Debug.Log($"Se han cargado {numLoadedItems} items.");

            // Keeps the load marker after the new items so it stays at the bottom of the content.
            loadTransform.SetAsLastSibling();
            // Clearing the coroutine reference allows the next Update to start another load.
            LoadCoroutine = null;
        }
    }
}
