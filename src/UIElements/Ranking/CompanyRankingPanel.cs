/*
 * One row of the companies ranking table. Assigning Data stores the CompanyRanking and writes its
 * rank, company and score into three text fields.
 */
using Ranking;
using TMPro;
using UnityEngine;

namespace UIElements.Ranking
{
    /// <summary>
    /// A panel used to show a CompanyRanking in the ranking table.
    /// </summary>
    public class CompanyRankingPanel : MonoBehaviour
    {
        [Header("UI Elements")]
        [SerializeField]
        private TMP_Text rankText;

        [SerializeField]
        private TMP_Text companyNameText;

        [SerializeField]
        private TMP_Text scoreText;

        private CompanyRanking data;
        public CompanyRanking Data
        {
            get
            {
                return data;
            }
            set
            {
                // A value that compares equal to the stored one under == skips the redraw.
                if (data == value) return;

                data = value;
                UpdatePanel();
            }
        }

        private void UpdatePanel()
        {
            // Each value is shown with its own ToString formatting.
            rankText.text = Data.Rank.ToString();
            companyNameText.text = Data.Company.ToString();
            scoreText.text = Data.Score.ToString();
        }
    }
}
