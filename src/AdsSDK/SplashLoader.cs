/*
 * Shows a splash screen that fills a loading bar over about two seconds while server data loads,
 * then opens the next scene once both have finished. Start sets the version label, registers
 * success and failure callbacks on the server data object, starts its Init and then starts the bar
 * coroutine. Each finishing path sets its own flag and calls LoadScene, which goes ahead only when
 * both flags are set, so whichever finishes last triggers the scene load and the ad setup. After a
 * failed load with no stored "_version" key, default ad keys and provider lists are first written
 * to secure prefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AdsSDK
{
    internal class SplashLoader : MonoBehaviour
    {
        [SerializeField]
        private Text versionTxt;

        [SerializeField]
        private Image loadingBar;
        
        [Header("Best 3D Action Games")]
        [SerializeField]
        private GameObject splashBAG;

        [Header("RaldeRen")]
        [SerializeField]
        private GameObject splashDGS;
        
        
        /// <summary>
        /// Set by either server callback and checked together with isAnimationCompleted in
        /// LoadScene.
        /// </summary>
        private bool isDataLoaded;

        private bool isAnimationCompleted;

        /// <summary>
        /// Editor context-menu action that destroys the splash object of the account not in use;
        /// any AccountUsed value other than the two listed leaves both objects in place.
        /// </summary>
        [ContextMenu("Init Account Splash Screen")]
        void InitSplashScreen()
        {
            switch (AdsManager.SharedInstance.AccountUsed)
            {
                case AccountTitle.CaldaTro:
                    DestroyImmediate(splashDGS);
                    break;
                case AccountTitle.RaldeRen:
                    DestroyImmediate(splashBAG);
                    break;
                default:
                    break;
            }
        }

        void Start()
        {
            // Appends a fixed ".2" to the app version, so version "1.4" shows as "v1.4.2".
            versionTxt.text = "v" + Application.version + "." + 2;

            // This check only logs; loading goes on without a game ID.
            if (!AdsManager.SharedInstance.IsTestEnabled && string.IsNullOrEmpty(AdsManager.SharedInstance.GameID))
            {
                Debug.LogError("Set GameID in AdsManager");
            }

            // Both callbacks are assigned before Init so they are in place when Init reports its
            // result. A failed load still counts as loaded, so the game starts with whatever keys
            // are stored.
            ServerData.SharedInstance.OnDataLoadedFailed = () =>
            {
                // When the key already exists, the stored keys are kept and nothing is
                // overwritten.
                if (!Secure.SecurePlayerPrefs.HasKey("_version"))
                {
                    //Save Default ad keys on first launch. For first time the server does not provide the keys.
                    SaveDefaultAdKeys();
                }

                isDataLoaded = true;
                LoadScene();
            };

            ServerData.SharedInstance.OnDataLoadedSuccess = () =>
            {
                isDataLoaded = true;
                LoadScene();
            };

            ServerData.SharedInstance.Init(AdsManager.SharedInstance.GameID, AdsManager.SharedInstance.IsTestEnabled);
            StartLoading();
        }

        public void StartLoading()
        {
            StartCoroutine(Loader());
        }

        /// <summary>
        /// Per-platform ad IDs are written only on Android and iOS; on any other platform only the
        /// provider-list keys at the end are written.
        /// </summary>
        void SaveDefaultAdKeys()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Secure.SecurePlayerPrefs.SetString("admobBanner",
                    "YOUR_ANDROID_ADMOB_BANNER_ID", true);
                Secure.SecurePlayerPrefs.SetString("admobInterstitial",
                    "YOUR_ANDROID_ADMOB_INTERSTITIAL_ID", true);

                Secure.SecurePlayerPrefs.SetString("chartboostAppID", "YOUR_ANDROID_CHARTBOOST_APP_ID",
                    true);
                Secure.SecurePlayerPrefs.SetString("chartboostAppSig",
                    "YOUR_ANDROID_CHARTBOOST_APP_SIGNATURE", true);

                Secure.SecurePlayerPrefs.SetString("unityAds", "YOUR_ANDROID_UNITY_ADS_GAME_ID", true);
                Secure.SecurePlayerPrefs.SetString("vungleAppID", "YOUR_ANDROID_VUNGLE_APP_ID", true);
                Secure.SecurePlayerPrefs.SetString("appLovinAppID",
                    "YOUR_APPLOVIN_SDK_KEY", true);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Secure.SecurePlayerPrefs.SetString("admobBanner",
                    "YOUR_IOS_ADMOB_BANNER_ID", true);
                Secure.SecurePlayerPrefs.SetString("admobInterstitial",
                    "YOUR_IOS_ADMOB_INTERSTITIAL_ID", true);

                Secure.SecurePlayerPrefs.SetString("chartboostAppID", "YOUR_IOS_CHARTBOOST_APP_ID",
                    true);
                Secure.SecurePlayerPrefs.SetString("chartboostAppSig",
                    "YOUR_IOS_CHARTBOOST_APP_SIGNATURE", true);

                Secure.SecurePlayerPrefs.SetString("unityAds", "YOUR_IOS_UNITY_ADS_GAME_ID", true);
                Secure.SecurePlayerPrefs.SetString("vungleAppID", "YOUR_IOS_VUNGLE_APP_ID", true);
                Secure.SecurePlayerPrefs.SetString("appLovinAppID",
                    "YOUR_APPLOVIN_SDK_KEY", true);
            }

            //Use Only Admob for banner
            Secure.SecurePlayerPrefs.SetString("banner", "Admob", true);

            //Use Chartboost and appLovin as primary interstitial service only
            Secure.SecurePlayerPrefs.SetString("interstitial",
                "Chartboost" + "," + "AppLovin" + "," + "Admob", true);

            // Each provider list is stored as one comma-separated string of names.
            Secure.SecurePlayerPrefs.SetString("video",
                "UnityAds" + "," + "Chartboost" + "," +
                "Vungle", true);
            Secure.SecurePlayerPrefs.SetString("rewardedVideo",
                "UnityAds" + "," + "Chartboost" +
                "," + "Vungle" + "," + "AppLovin", true);
        }

        /// <summary>
        /// Called from both data callbacks and from the bar coroutine; it does nothing until both
        /// flags are true.
        /// </summary>
        private void LoadScene()
        {
            // Destroy(this) removes only this component, not the splash GameObject.
            if (isAnimationCompleted && isDataLoaded)
            {
                //Load the main scene
                SceneManager.LoadSceneAsync(1);
                //Init ad providers
                AdsManager.SharedInstance.Init();
                //Remove the loader component
                Destroy(this);
            }
        }

        /// <summary>
        /// Waits one frame before each step and adds deltaTime / 2 to the fill, so an empty bar
        /// takes about two seconds; at 60 fps each step adds about 0.0083. Image clamps fillAmount
        /// at 1, which ends the loop.
        /// </summary>
        private System.Collections.IEnumerator Loader()
        {
            while (loadingBar.fillAmount < 1f)
            {
                yield return null;
                loadingBar.fillAmount += Time.deltaTime / 2f;
            }

            // If the bar starts full, the loop body never runs and this line is reached on the
            // coroutine's first step.
            isAnimationCompleted = true;
            LoadScene();
        }
    }
}
