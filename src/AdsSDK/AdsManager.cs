using UnityEngine;
using UnityEngine.Advertisements;

namespace AdsSDK
{
    public enum AccountTitle
    {
        CaldaTro,
        RaldeRen
    }

    /// <summary>
    /// Holds the account, game ID and test flag set in the Inspector, and starts the ad SDK.
    /// </summary>
    public class AdsManager : MonoBehaviour
    {
        [SerializeField]
        private AccountTitle accountUsed;

        [SerializeField]
        private bool isTestEnabled;

        [SerializeField]
        private string gameID;

        private static AdsManager _instance;

        /// <summary>
        /// Finds the scene's AdsManager when its Awake hasn't run, as for editor actions outside play mode.
        /// </summary>
        public static AdsManager SharedInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<AdsManager>();
                }
                return _instance;
            }
        }

        public AccountTitle AccountUsed { get { return accountUsed; } }
        public bool IsTestEnabled { get { return isTestEnabled; } }
        public string GameID { get { return gameID; } }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }

        public void Init()
        {
            Advertisement.Initialize(Secure.SecurePlayerPrefs.GetString("unityAds"), isTestEnabled);
        }
    }
}
