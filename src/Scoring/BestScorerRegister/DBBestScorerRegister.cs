using DataAccessLayer.Operators;
using DataAccessLayer.WebAPI;
using Player.Info;
using Ranking;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Scoring.BestScorerRegister
{
    /// <summary>
    /// Best score register backed by the online database. It polls the player's best score
    /// periodically and uploads new scores.
    /// </summary>
    public class DBBestScorerRegister : BaseBestScoreRegister
    {
        #region constants
        [SerializeField]
        private float timeToUpdateBestScore = 30f;

        /// <summary>
        /// Polling step in seconds; the countdown is reduced by this amount after each real-time
        /// wait.
        /// </summary>
        private const int WAIT_INTERVAL = 1;
        #endregion constants

        #region variables

        /// <summary>
        /// The wait object is shared across all instances so that no new one is allocated each
        /// step. Real time is used, so pausing through timeScale does not stop the polling.
        /// </summary>
        private static readonly WaitForSecondsRealtime Wait =
            new WaitForSecondsRealtime(WAIT_INTERVAL);
        #endregion variables

        #region properties

        /// <summary>
        /// Flag that marks if this component is working:
        /// false, if no instance of <see cref="DataAccessLayer.WebAPI.WebAPIController"/>
        /// or <see cref="Player.Info.PlayerInfoManager"/>has been found.
        /// Or the component is disabled for any other reason.
        /// </summary>
        public bool IsWorking { get; private set; } = true;

        /// <summary>
        /// Operator of the unity database defined by UML interface contract.
        /// </summary>
        private IUnityDBOperator DBOperator { get; set; }

        /// <summary>
        /// Player manager defined by UML interface contract.
        /// </summary>
        private IPlayerInfoManager PlayerManager { get; set; }
        

        /// <summary>
        /// Coroutine to periodically get the player best score from the database.
        /// </summary>
        private Coroutine GetUpdatedBestScorerCoroutine { get; set; }

        /// <summary>
        /// Is true when it is updating the best player score stored in the database using <see cref="UpdateScoreCoroutine"/>.
        /// </summary>
        private bool IsUpdatingBestScore => GetUpdatedBestScorerCoroutine != null;

        /// <summary>
        /// Best found score for the player is stored locally.
        /// </summary>
        private int BestScore { get; set; }

        /// <summary>
        /// Time left for the database update to search
        /// the player best score.
        /// </summary>
        private float TimeToUpdate { get; set; }
        

        /// <summary>
        /// Coroutine to upload the new player score to the database.
        /// </summary>
        private Coroutine SetScoreInDatabaseCoroutine { get; set; }

        /// <summary>
        /// Is true when it is uploading a new player score to <see cref="SetScoreInDatabaseCoroutine"/>.
        /// </summary>
        private bool IsUploadingScore => SetScoreInDatabaseCoroutine != null;

        #endregion properties

        #region unity_methods

        /// <summary>
        /// If either singleton is missing, IsWorking becomes false. Mixed registers then fall back
        /// to local storage.
        /// </summary>
        private void Start()
        {
            if (WebAPIController.Instance == null)
            {
                Debug.Log("No se ha encontrado ninguna instancia de WebAPIController. " +
                    $"Desactivando el componente. Objeto {name}");
                enabled = false;
                IsWorking = false;
                return;
            }

            DBOperator = WebAPIController.Instance.GetDBOperator();

            // Null while the server is unreachable: local storage is used instead.
            if (DBOperator == null)
            {
                enabled = false;
                IsWorking = false;
                return;
            }

            if (PlayerInfoManager.Instance == null)
            {
                Debug.Log("No se ha encontrado ninguna instancia de PlayerInfoManager. " +
                    $"Desactivando el componente. Objeto {name}");
                enabled = false;
                IsWorking = false;
                return;
            }

            PlayerManager = PlayerInfoManager.Instance;

            GetUpdatedBestScorerCoroutine = StartCoroutine(UpdateScoreCoroutine());
        }

        #endregion unity_methods

        #region coroutine_calls

        /// <summary>
        /// Runs for as long as the component lives. With the default interval of 30, the first
        /// query runs at once because TimeToUpdate starts at 0, and the next one runs after 30
        /// one-second waits.
        /// </summary>
        private IEnumerator UpdateScoreCoroutine()
        {
            while (true)
            {
                if (TimeToUpdate <= 0f)
                {
                    // The timer is reset before the query, so a query that finishes slowly does
                    // not shorten the next interval.
                    TimeToUpdate = timeToUpdateBestScore;

                    string playerName = PlayerManager.GetPlayerName();

                    // No query is sent until a player name exists. The countdown still restarts,
                    // so the next check comes one full interval later.
                    if (!string.IsNullOrEmpty(playerName))
                    {
                        // The request asks for a range from 0 to 1 so that only the top entry for
                        // this player is fetched.
                        yield return DBOperator.GetPlayerBestScore(playerName,
                                                                   OnPlayerBestScoresObtained,
                                                                   0, 1);
                    }
                }
                else
                {
                    yield return Wait;
                    TimeToUpdate -= WAIT_INTERVAL;
                }
            }
        }

        #endregion coroutine_calls

        #region public_methods

        /// <summary>
        /// Makes the next loop step query the database instead of waiting out the remaining time.
        /// </summary>
        public void ForceUpdate()
        {
            TimeToUpdate = 0f;
        }

        #endregion public_methods

        #region best_score_register_methods

        /// <summary>
        /// A stored score of zero is reported as "no best score", the same as when nothing has been
        /// fetched yet.
        /// </summary>
        public override bool GetBestScore(out int score)
        {
            score = BestScore;
            return BestScore != 0;
        }

        private void OnPlayerBestScoresObtained(IEnumerable<PlayerRanking> playerRankings)
        {
            // A null or empty result leaves the last known best score unchanged.
            if (playerRankings == null || !playerRankings.Any())
            {
                return;
            }

            BestScore = playerRankings.First().Score;
        }

        public override void SetBestScore(int score)
        {
            // Without the web API or the player info (see Start) there is nothing to upload with.
            if (!IsWorking)
            {
                return;
            }

            string playerName = PlayerManager.GetPlayerName();
            string companyName = PlayerManager.GetCompanyName();

            // The upload needs both the player name and the company name; without them the score
            // is dropped silently.
            if (string.IsNullOrEmpty(playerName) || string.IsNullOrEmpty(companyName))
            {
                return;
            }

            if (IsUploadingScore)
            {
                // El mejor score se alcanza solo con llegar al
                // final de la ejecución. Por lo tanto el último
                // score registrado por esta clase sera el mejor.
                return;
            }

            SetScoreInDatabaseCoroutine = StartCoroutine(
                DBOperator.SetPlayerScore(
                    score, playerName, companyName, OnUploadedData
                    )
            );
        }

        /// <summary>
        /// Clears the coroutine reference whatever the outcome, so that later uploads are allowed
        /// again.
        /// </summary>
        private void OnUploadedData(bool result)
        {
            SetScoreInDatabaseCoroutine = null;

            if (!result)
            {
                Debug.LogWarning("No se ha podido subir la puntuación a la base de datos");
                return;
            }
        }

        #endregion best_score_register_methods
    }
}
