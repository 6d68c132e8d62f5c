/*
 * Loads the configured scene once every registered loadable reports that it is loaded. Awake fills
 * the list, checks once right away, then subscribes to OnLoaded on each loadable that is not
 * loaded yet. Each later load event re-runs the same check, so the scene loads when the last
 * pending loadable finishes.
 */
using Abstraction;
using LevelManagement;
using System.Collections.Generic; 
using System.Linq; 
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Management
{
    public class ManagerLoader : MonoBehaviour
    {
        [SerializeField]
        private LevelManager levelManager;
        [Header("Scene")]
        [SerializeField]
        private string sceneName;

        public List<ILoadable> Loadables { get; set; }

        private void OnValidate()
        {
        }

        public void Awake()
        {
            Loadables = new List<ILoadable>
            {
                levelManager
            };

            // Checking before subscribing covers loadables that finished before Awake; if all of
            // them are already loaded, the scene loads here.
            CheckIfAllManagersAreLoaded();
            StartListeningToLoaders();
        }

        private void StartListeningToLoaders()
        {
            foreach (var loadable in Loadables)
            {
                if (!loadable.IsLoaded)
                {
                    loadable.OnLoaded += (object sender, EventArgs args) => CheckIfAllManagersAreLoaded();
                }
            }
        }

        private void CheckIfAllManagersAreLoaded()
        {
            if (Loadables.Count == 0)
            {
                LoadScene();
                return;
            }

            // Any loadable still pending defers the scene load to a later OnLoaded event.
            if (Loadables.Any(x => !x.IsLoaded))
            {
                return;
            }

            LoadScene();
        }

        private void LoadScene()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
