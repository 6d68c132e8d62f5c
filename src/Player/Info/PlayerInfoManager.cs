/*
 * Keeps the player and company names in PlayerPrefs across scenes through one static instance. The
 * first instance to wake becomes Instance and survives scene loads. Each name has its own string
 * data saver, and the getters return null when nothing has been saved. In the editor, the stored
 * names can be wiped when the instance starts.
 */
using Persistence;
using UnityEngine;

namespace Player.Info
{
    public class PlayerInfoManager : MonoBehaviour, IPlayerInfoManager
    {
        #region constants

        private const string PLAYER_KEY = "player_name";
        private const string COMPANY_KEY = "company";

        #endregion constants

        #region inspector

        /// <summary>
        /// Only honored in the editor, because Awake clears it in builds.
        /// </summary>
        [SerializeField]
        private bool removeInfoOnInit;

        #endregion inspector

        #region variables

        /// <summary>
        /// Player name data saver.
        /// </summary>
        private IDataSaver<string> PlayerNameDataSaver { get; } = new PlayerPrefDataSaver<string>(PLAYER_KEY);

        /// <summary>
        /// Company name data saver.
        /// </summary>
        private IDataSaver<string> CompanyNameDataSaver { get; } = new PlayerPrefDataSaver<string>(COMPANY_KEY);

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static IPlayerInfoManager Instance { get; private set; }

        #endregion variables

        #region unity_methods

        private void Awake()
        {
            // A later copy logs a warning and returns, leaving Instance and the saved names
            // unchanged.
            if (Instance != null)
            {
                Debug.LogWarning($"Ya hay una instancia de PlayerInfoManager. " +
                    $"Deshabilitando componente. Objeto {name}");
                return;
            }

            Instance = this;

            // Keeps Instance valid after scene changes.
            DontDestroyOnLoad(gameObject);

            if (!Application.isEditor)
            {
                removeInfoOnInit = false;
            }

            if (removeInfoOnInit)
            {
                RemoveInfo();
            }
        }

        #endregion unity_methods

        #region private_methods

        private void RemoveInfo()
        {
            PlayerNameDataSaver.Delete();
            CompanyNameDataSaver.Delete();
        }

        #endregion private_methods

        #region player_info_manager_methods

        public string GetPlayerName()
        {
            // Load fails when the key was never saved, and that becomes null here.
            if (!PlayerNameDataSaver.Load(out string playerName))
            {
                return null;
            }
            return playerName;
        }

        public void SetPlayerName(string playerName)
        {
            PlayerNameDataSaver.Save(playerName);
        }

        public string GetCompanyName()
        {
            if (!CompanyNameDataSaver.Load(out string companyName))
            {
                return null;
            }
            return companyName;
        }

        public void SetCompanyName(string companyName)
        {
            CompanyNameDataSaver.Save(companyName);
        }

        #endregion player_info_manager_methods
    }
}
