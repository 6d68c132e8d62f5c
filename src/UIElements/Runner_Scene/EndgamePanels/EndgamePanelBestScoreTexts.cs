/*
 * Drives the best-score part of the endgame panel. It compares the run's score with the previous
 * best, fills the player and company fields from PlayerInfoManager, shows the exit button only
 * when a player name is present, and uploads the score through the WebAPI before going back to the
 * map. RefreshUI prepares the view and SaveScoreAndExit does the upload; if the upload fails, the
 * exit button comes back with a retry message.
 */
using DataAccessLayer.Operators;
using DataAccessLayer.WebAPI;
using LevelManagement;
using Player.Info;
using Scoring.BestScorerRegister;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIElements.Runner_Scene.EndgamePanels
{
    public class EndgamePanelBestScoreTexts : MonoBehaviour
    {
        [SerializeField]
        private BaseBestScoreController bestScoreController;

        [SerializeField]
        private TextMeshProUGUI bestScoreText;

        [SerializeField]
        private TextMeshProUGUI bestScoreReachedText;

        [SerializeField]
        private TMP_InputField playerNameInput;

        [SerializeField]
        private TMP_InputField companyNameInput;

        [SerializeField]
        private TextMeshProUGUI progressText;

        [SerializeField]
        private Button exitButton;

        /// <summary>
        /// The value is worked out on first read and kept, so later changes to the controller's
        /// scores are not reflected.
        /// </summary>
        private int? bestScore;
        public int BestScore
        {
            get
            {
                bestScore ??= GetBestScore();
                return bestScore.Value;
            }
        }

        private bool? isBestScore;
        public bool IsBestScore
        {
            get
            {
                isBestScore ??= IsThisBestScore();
                return isBestScore.Value;
            }
        }

        private int GetBestScore()
        {
            int newScore = bestScoreController.GetCurrentScore();
            int pastScore = bestScoreController.GetPreviousBestScore();

            // The higher of the two is used, so a current score of 80 against a previous 120 gives
            // 120.
            return Mathf.Max(newScore, pastScore);
        }

        private bool IsThisBestScore()
        {
            int newScore = bestScoreController.GetCurrentScore();
            int pastScore = bestScoreController.GetPreviousBestScore();

            // The comparison is strictly greater, so a tie is not a new best: 120 against 120
            // gives false.
            return newScore > pastScore;
        }


        public void RefreshUI()
        {
            // Set the progress text as reset.
            progressText.gameObject.SetActive(false);
            progressText.text = string.Empty;

            // If its the best score, set the texts as visible and refresh 
            // them with the score.
            bestScoreText.gameObject.SetActive(IsBestScore);
            // Both texts stay hidden unless this run beats the previous best.
            bestScoreReachedText.gameObject.SetActive(IsBestScore);
            if (IsBestScore)
            {
                bestScoreText.text = string.Format("Best score: {0}", BestScore);
            }


            // Get the player name and company name from the player info manager.
            playerNameInput.text = PlayerInfoManager.Instance.GetPlayerName();
            // The fields are refilled from the stored info on every refresh, replacing anything
            // typed earlier.
            companyNameInput.text = PlayerInfoManager.Instance.GetCompanyName();

            // Exit visibility is worked out after the name field is filled, because it depends on
            // that text.
            CheckExitButton();
        }

        /// <summary>
        /// Check if the exit button must be activated or deactivated.
        /// </summary>
        public void CheckExitButton()
        {
            // Only the player name is required; with an empty player name the button is hidden
            // whatever the company field holds.
            exitButton.gameObject.SetActive(playerNameInput.text.Length > 0);
        }

        /// <summary>
        /// Save the score and exit to the map scene.
        /// </summary>
        public void SaveScoreAndExit()
        {
            int score = bestScoreController.GetCurrentScore();

            progressText.gameObject.SetActive(true);
            progressText.text = "Uploading score...";

            // The button is hidden while the upload runs so the save cannot be started again; it
            // comes back only on failure.
            exitButton.gameObject.SetActive(false);

            // Store the new player name and new company name, so next time it 
            // the player opens the application these two fields are set.
            PlayerInfoManager.Instance.SetPlayerName(playerNameInput.text);
            // The names are stored before the upload, so they are kept even if it fails.
            PlayerInfoManager.Instance.SetCompanyName(companyNameInput.text);

            IUnityDBOperator unityDBOperator = WebAPIController.Instance.GetDBOperator();
            // Null while the server is unreachable, which is a failed upload too.
            if (unityDBOperator == null)
            {
                exitButton.gameObject.SetActive(true);
                progressText.text = "Could not upload the data. Try again...";
                return;
            }
            // The enumerator from SetPlayerScore runs as a coroutine on this component, and its
            // bool callback chooses between leaving and a retry.
            StartCoroutine(unityDBOperator.SetPlayerScore(score, 
                                                          playerNameInput.text, 
                                                          companyNameInput.text,
                                                          (bool result) => 
                                                          {
                                                              if (result)
                                                              {
                                                                  // Only a confirmed upload leaves for the map scene.
                                                                  LevelManager.Instance.GoToMap();
                                                              }
                                                              else
                                                              {
                                                                  exitButton.gameObject.SetActive(true);
                                                                  progressText.text = "Could not upload the data. Try again...";
                                                              }
                                                          }));
        }
    }
}
