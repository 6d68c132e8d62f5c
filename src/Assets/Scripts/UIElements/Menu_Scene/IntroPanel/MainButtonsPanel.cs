/*
 * Menu buttons that either show the discover panel or start competition mode. Starting requires
 * both the LevelManager and GameModeManager singletons: if either is missing it logs an error and
 * does nothing, otherwise it sets the Competition game mode and then loads the first level.
 */
using DataAccessLayer.WebAPI;
using Enemies.EnemyManagers;
using LevelManagement;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.UIElements.Menu_Scene.IntroPanel
{
    public class MainButtonsPanel : MonoBehaviour
    {
        [Header("Discover Panel")]
        [SerializeField] private GameObject discoverPanel;

        public void OpenDiscoverPanel()
        {
            discoverPanel.SetActive(true);
        }

        public void StartCompetitionMode()
        {
            if (LevelManager.Instance == null)
            {
                Debug.LogError(gameObject.name + " - There's no instance of LevelManager");
                return;
            }

            if (GameModeManager.Instance == null)
            {
                Debug.LogError(gameObject.name + " - There's no instance of GameModeManager");
                return;
            }

            GameModeManager.Instance.SetGameMode (GameMode.Competition);
            // First() throws InvalidOperationException if the Levels sequence is empty.
            Level firstLevel = LevelManager.Instance.Levels.First();
            LevelManager.Instance.GoToLevel(firstLevel);
        }
    }
}
