using Newtonsoft.Json;

namespace Ranking
{
    /// <summary>
    /// Ranking of a player.
    /// </summary>
    public class PlayerRanking : IRankeable
    {
        /// <summary>
        /// Rank in the global ranking measured by scores.
        /// </summary>
        [JsonProperty("rank")]
        public int Rank { get; set; }

        /// <summary>
        /// Name of the player.
        /// </summary>
        [JsonProperty("player")]
        public string Player { get; set; }

        /// <summary>
        /// Company of the player.
        /// </summary>
        [JsonProperty("company")]
        public string Company { get; set; }

        /// <summary>
        /// Score associated to the player.
        /// </summary>
        [JsonProperty("score")]
        public int Score { get; set; }
    }
}
