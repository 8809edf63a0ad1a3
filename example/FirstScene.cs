using System.Reflection;
using System.Threading;
using AdsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The first scene's objects and fields as its scene file holds them.
/// </summary>
internal class FirstScene
{
    public readonly SplashLoader SplashLoader = new GameObject("SplashLoader").AddComponent<SplashLoader>();
    public readonly Text VersionText = new GameObject("Version").AddComponent<Text>();
    public readonly GameObject SplashBAG = new GameObject("SplashBAG");
    public readonly GameObject SplashDGS = new GameObject("SplashDGS");

    /// <summary>
    /// Each AddComponent runs Awake at once, so every Awake sees default fields, SplashLoader's
    /// included since field initializers run first. The Set calls land before the first
    /// PlayerLoop.Frame, where Start runs and can read them.
    /// </summary>
    public FirstScene(string serverURL, string gameID, bool isTestEnabled, AccountTitle accountUsed = AccountTitle.CaldaTro)
    {
        AdsManager adsManager = new GameObject("AdsManager").AddComponent<AdsManager>();
        Set(adsManager, "accountUsed", accountUsed);
        Set(adsManager, "isTestEnabled", isTestEnabled);
        Set(adsManager, "gameID", gameID);
        Set(new GameObject("ServerData").AddComponent<ServerData>(), "serverURL", serverURL);
        Set(SplashLoader, "versionTxt", VersionText);
        Set(SplashLoader, "loadingBar", new GameObject("LoadingBar").AddComponent<Image>());
        Set(SplashLoader, "splashBAG", SplashBAG);
        Set(SplashLoader, "splashDGS", SplashDGS);
    }

    /// <summary>
    /// Plays frames of a tenth of a second until scene 1 is loaded, 500 at most.
    /// </summary>
    public void Play()
    {
        for (int frame = 0; frame < 500 && SceneManager.GetActiveScene().buildIndex != 1; frame++)
        {
            PlayerLoop.Frame(0.1f);
            // Web requests run on worker tasks, so the real sleep gives them time to finish; 500
            // frames cap the wait near 5 s of wall time and 50 s of game time.
            Thread.Sleep(10);
        }
    }

    public static void Set(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
