using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace AdsSDK
{
    /// <summary>
    /// Fetches the ad settings from the game's server and stores each in SecurePlayerPrefs.
    /// </summary>
    public class ServerData : MonoBehaviour
    {
        [SerializeField]
        private string serverURL = "YOUR_SERVER_URL/";

        public Action OnDataLoadedSuccess;

        public Action OnDataLoadedFailed;

        private static ServerData _instance;

        public static ServerData SharedInstance
        {
            get { return _instance; }
        }

        void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Test mode reads "test.json" in place of the game ID's file.
        /// </summary>
        public void Init(string gameID, bool isTestEnabled)
        {
            StartCoroutine(LoadData(serverURL + (isTestEnabled ? "test" : gameID) + ".json"));
        }

        /// <summary>
        /// A failed request, or an answer that isn't a flat JSON object of strings, counts as failed.
        /// </summary>
        private System.Collections.IEnumerator LoadData(string url)
        {
            Dictionary<string, string> data = null;
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                try
                {
                    data = request.error == null ? JsonConvert.DeserializeObject<Dictionary<string, string>>(request.downloadHandler.text) : null;
                }
                catch (JsonException)
                {
                }
            }

            if (data == null)
            {
                OnDataLoadedFailed();
                yield break;
            }
            foreach (KeyValuePair<string, string> setting in data)
            {
                Secure.SecurePlayerPrefs.SetString(setting.Key, setting.Value, true);
            }
            OnDataLoadedSuccess();
        }
    }
}
