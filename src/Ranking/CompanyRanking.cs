using Newtonsoft.Json;

namespace Ranking
{
    /// <summary>
    /// Global ranking of the companies.
    /// </summary>
    public class CompanyRanking : IRankeable
    {
        /// <summary>
        /// Rank in the global ranking measured by scores.
        /// </summary>
        [JsonProperty("rank")]
        public int Rank { get; set; }

        /// <summary>
        /// Name of the company.
        /// </summary>
        [JsonProperty("company")]
        public string Company { get; set; }

        /// <summary>
        /// Score associated to the company.
        /// </summary>
        [JsonProperty("score")]
        public int Score { get; set; }
    }
}
