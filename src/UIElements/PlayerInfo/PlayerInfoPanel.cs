using Player.Info;
using TMPro;
using UnityEngine;

namespace UIElements.PlayerInfo
{
    /// <summary>
    /// A panel that shows controls to set the player and company name.
    /// </summary>
    public class PlayerInfoPanel : MonoBehaviour
    {
        private IPlayerInfoManager playerInfoManager;
        /// <summary>
        /// Resolved lazily; if no manager exists, this component disables itself and returns null.
        /// </summary>
        private IPlayerInfoManager PlayerManager
        {
            get
            {
                if (playerInfoManager == null)
                {
                    if (PlayerInfoManager.Instance == null)
                    {
                        // Debug warning.
                        Debug.LogWarning("No se ha encontrado una instancia de PlayerInfoManager. " +
                                         "Desactivando componente. Objeto " + name);
                        enabled = false;
                        return null;
                    }

                    playerInfoManager = PlayerInfoManager.Instance;
                }
                
                return playerInfoManager;
            }
        }

        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private TMP_InputField playerNameInputField;

        [SerializeField]
        private TMP_InputField companyNameInputField;

        /// <summary>
        /// Opens and loads the current data of the user.
        /// </summary>
        public void OpenPanel()
        {
            panel.SetActive(true);
            LoadInfo();
        }

        /// <summary>
        /// Loads the current data of the user.
        /// </summary>
        private void LoadInfo()
        {
            // If PlayerManager returns null here, this call throws.
            string playerName = PlayerManager.GetPlayerName();
            string companyName = PlayerManager.GetCompanyName();

            // A null stored name is shown as an empty string.
            playerNameInputField.text = !string.IsNullOrEmpty(playerName) ? playerName : string.Empty;
            companyNameInputField.text = !string.IsNullOrEmpty(companyName) ? companyName : string.Empty;
        }

        /// <summary>
        /// Saves the current player name and company name.
        /// </summary>
        public void SaveInfo()
        {
            // The field text is saved as typed, empty values included.
            PlayerManager.SetPlayerName(playerNameInputField.text);
            PlayerManager.SetCompanyName(companyNameInputField.text);
        }
    }
}
