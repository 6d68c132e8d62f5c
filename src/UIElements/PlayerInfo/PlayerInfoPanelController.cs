using Player.Info;
using UnityEngine;

namespace UIElements.PlayerInfo
{
    /// <summary>
    /// Controller that decides whether to show the panel to set the user data or not.
    /// </summary>
    public class PlayerInfoPanelController : MonoBehaviour
    {
        [SerializeField]
        private PlayerInfoPanel playerInfoPanel;

        /// <summary>
        /// Opens the info panel at start when either name is missing.
        /// </summary>
        private void Start()
        {
            if (PlayerInfoManager.Instance == null)
            {
                // Debug warning.
                Debug.LogWarning("No se ha encontrado una instancia de PlayerInfoManager. " +
                                 "Desactivando componente. Objeto " + name);
                // Disabled so the panel is never opened without a manager.
                enabled = false;
                return;
            }

            CheckOpenPanelConditions(PlayerInfoManager.Instance);
        }

        /// <summary>
        /// Checks if the player name and the company name is set. If they aren't,
        /// it will open the panel to set these two values.
        /// </summary>
        /// <param name="playerManager"> Player name and company name setter class. </param>
        private void CheckOpenPanelConditions(IPlayerInfoManager playerManager)
        {
            string playerName = playerManager.GetPlayerName();
            string companyName = playerManager.GetCompanyName();

            // Either name being null or empty is enough to open the panel.
            if (string.IsNullOrEmpty(playerName) || string.IsNullOrEmpty(companyName))
            {
                playerInfoPanel.OpenPanel();
            }
        }
    }
}
