/*
 * One row of the players ranking table. PlayersRankingPanel assigns Data right after creating each
 * row, and the setter copies rank, player, company and score into four text fields.
 */
using Ranking;
using TMPro;
using UnityEngine;

namespace UIElements.Ranking
{
    /// <summary>
    /// A panel used to show a PlayerRanking in the ranking table.
    /// </summary>
    public class PlayerRankingPanel : MonoBehaviour
    {
        [Header("UI Elements")]
        [SerializeField]
        private TMP_Text rankText;

        [SerializeField]
        private TMP_Text playerNameText;

        [SerializeField]
        private TMP_Text companyNameText;

        [SerializeField]
        private TMP_Text scoreText;

        private PlayerRanking data;
        public PlayerRanking Data
        {
            get
            {
                return data;
            }
            set
            {
                // Assigning a value equal to the stored one under == leaves the texts untouched;
                // any other value redraws all four.
                if (data == value) return;

                data = value;
                UpdatePanel();
            }
        }

        private void UpdatePanel()
        {
            rankText.text = Data.Rank.ToString();
            playerNameText.text = Data.Player.ToString();
            companyNameText.text = Data.Company.ToString();
            scoreText.text = Data.Score.ToString();
        }
    }
}
