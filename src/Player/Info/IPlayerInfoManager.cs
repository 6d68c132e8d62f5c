/*
 * Declares getters and setters for the player name and the company name, both as strings.
 */
namespace Player.Info
{
    public interface IPlayerInfoManager
    {
        string GetPlayerName();

        void SetPlayerName(string playerName);

        string GetCompanyName();

        void SetCompanyName(string companyName);
    }
}
