using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AdsSDK;
using Secure;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so tests run one at a time, each in a fresh play session.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one. A static field such as
    /// AdsManager._instance still points at the last test's object, but that object is destroyed
    /// and compares equal to null, so the next Awake takes its place.
    /// </summary>
    public JobTests()
    {
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
    }

    private static string Output(Action action, string input = "")
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader(input));
        action();
        return output.ToString();
    }

    private static T Field<T>(object component, string field)
    {
        return (T)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
    }

    private static string Url(string folder)
    {
        return new Uri(Path.Combine(AppContext.BaseDirectory, folder) + "/").AbsoluteUri;
    }

    /// <summary>
    /// Both cases fetch server/test.json: test mode asks for "test", and with test mode off the
    /// game ID "test" gives the same name.
    /// </summary>
    [Theory]
    [InlineData("", true)]
    [InlineData("test", false)]
    public void ServerAnswerIsStoredThenSceneOneOpensWithItsAdKey(string gameID, bool isTestEnabled)
    {
        Application.version = "1.4";
        FirstScene scene = new FirstScene(Url("server"), gameID, isTestEnabled);
        scene.Play();

        Assert.Equal("1", SecurePlayerPrefs.GetString("_version"));
        Assert.Equal("UnityAds,Chartboost", SecurePlayerPrefs.GetString("video"));
        Assert.Equal("v1.4.2", scene.VersionText.text);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("TEST_UNITY_ADS_GAME_ID", Advertisement.gameId);
        Assert.Equal(isTestEnabled, Advertisement.testMode);
        Assert.True(scene.SplashLoader == null);
    }

    [Fact]
    public void EmptyGameIDOutsideTestModeIsLogged()
    {
        new FirstScene(Url("server"), "", false);

        Assert.Contains("Set GameID in AdsManager", Output(() => PlayerLoop.Frame(0.1f)));
    }

    // No server answers, or one answers what isn't a flat JSON object; a stored "_version" keeps what was stored.
    [Theory]
    [InlineData(RuntimePlatform.Android, null, null, "YOUR_ANDROID_UNITY_ADS_GAME_ID")]
    [InlineData(RuntimePlatform.IPhonePlayer, null, null, "YOUR_IOS_UNITY_ADS_GAME_ID")]
    [InlineData(RuntimePlatform.LinuxPlayer, "<html>Not Found</html>", null, "")]
    [InlineData(RuntimePlatform.Android, null, "STORED", "STORED")]
    public void FailedServerStoresDefaultKeysOnFirstLaunchOnly(RuntimePlatform platform, string answer, string stored, string unityAds)
    {
        // With answer null no test.json exists, so the file read fails and the request has an
        // error. The HTML answer makes Newtonsoft throw a JsonException, which LoadData catches.
        // Either way the data stays null and OnDataLoadedFailed fires. The last case stores
        // "_version" and "unityAds" first, and the test expects that key kept and no default
        // "video" list written.
        Application.platform = platform;
        string folder = Directory.CreateTempSubdirectory().FullName;
        if (answer != null)
        {
            File.WriteAllText(Path.Combine(folder, "test.json"), answer);
        }
        if (stored != null)
        {
            SecurePlayerPrefs.SetString("_version", "1", true);
            SecurePlayerPrefs.SetString("unityAds", stored, true);
        }
        new FirstScene(Url(folder), "", true).Play();

        Assert.Equal(unityAds, Advertisement.gameId);
        Assert.Equal(stored == null, SecurePlayerPrefs.GetString("video") == "UnityAds,Chartboost,Vungle");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Theory]
    [InlineData(AccountTitle.CaldaTro, true)]
    [InlineData(AccountTitle.RaldeRen, false)]
    public void AccountSplashKeepsTheAccountsOwn(AccountTitle account, bool keepsBAG)
    {
        FirstScene scene = new FirstScene(Url("server"), "", true, account);
        // The private method is called with no frame played, so only its own effect is checked:
        // the other account's splash object is expected to be destroyed.
        typeof(SplashLoader).GetMethod("InitSplashScreen", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene.SplashLoader, null);

        Assert.Equal(keepsBAG, scene.SplashBAG != null);
        Assert.Equal(!keepsBAG, scene.SplashDGS != null);
    }

    [Fact]
    public void EachPopupButtonCallsItsOwnHandlerAndUnusedOnesHide()
    {
        // The popup prefab as its prefab file holds it, each Text and Button on a child of its own.
        GameObject prefab = new GameObject("Popup");
        PopupView view = prefab.AddComponent<PopupView>();
        string[] buttons = { "leftButton", "middleButton", "rightButton" };
        foreach (string field in new[] { "headingText", "bodyText", "leftButtonText", "middleButtonText", "rightButtonText" }.Concat(buttons))
        {
            GameObject child = new GameObject(field);
            child.transform.SetParent(prefab.transform);
            FirstScene.Set(view, field, field.EndsWith("Text") ? child.AddComponent<Text>() : child.AddComponent<Button>());
        }
        GenericPopup popups = new GameObject("GenericPopup").AddComponent<GenericPopup>();
        FirstScene.Set(popups, "popupPrefab", prefab);
        // A second GenericPopup is expected to remove itself, leaving SharedInstance on the first.
        Assert.True(new GameObject("Copy").AddComponent<GenericPopup>() == null);

        List<(string, GameObject)> clicks = new List<(string, GameObject)>();
        // Each handler records its label with the popup object it is given, so the list shows
        // which copy fired which handler.
        Action<GameObject> Click(string button) => gameObject => clicks.Add((button, gameObject));
        PopupView first = GenericPopup.SharedInstance.Create("A", "a", "1", Click("1"), "2", Click("2"), "3", Click("3"));
        PopupView second = popups.Create("Heading", "Body", "OK", Click("OK"));
        foreach (string field in buttons)
        {
            Field<Button>(first, field).onClick.Invoke();
        }
        Field<Button>(second, "leftButton").onClick.Invoke();

        Assert.Equal(new[] { ("1", first.gameObject), ("2", first.gameObject), ("3", first.gameObject), ("OK", second.gameObject) }, clicks);
        Assert.Equal("Heading", Field<Text>(second, "headingText").text);
        // Created with one button, the second popup is expected to hide its middle and right
        // buttons.
        Assert.False(Field<Button>(second, "middleButton").gameObject.activeSelf || Field<Button>(second, "rightButton").gameObject.activeSelf);
        Assert.Same(popups.transform, second.transform.parent);
        second.Hide();
        Assert.False(second.gameObject.activeSelf);
        // Hide only deactivates, so the popup still compares non-null until Destroy.
        Assert.True(second != null);
        second.Destroy();
        Assert.True(second == null);
    }

    [Fact]
    public void LoaderStartsHiddenThenShowsAndHides()
    {
        Loader loader = new GameObject("Loader").AddComponent<Loader>();
        Assert.True(new GameObject("Copy").AddComponent<Loader>() == null);
        Assert.False(loader.gameObject.activeSelf);

        Loader.Show();
        Assert.True(loader.gameObject.activeSelf);
        Loader.Hide();
        Assert.False(loader.gameObject.activeSelf);
    }

    [Fact]
    public void WithoutLoaderShowAndHideLog()
    {
        // The expected text uses "\n" line ends, matching Console.WriteLine where
        // Environment.NewLine is "\n".
        Assert.Equal("Loader is NULL.\nLoader is NULL.\n", Output(() =>
        {
            Loader.Show();
            Loader.Hide();
        }));
    }

    [Theory]
    [InlineData("RATED", 1)]
    [InlineData("DECLINED", 1)]
    [InlineData("REMIND", 0)]
    public void RateUsPromptsAtItsLevelAndStoresTheAnswer(string answer, int isRated)
    {
        RateUs rateUs = new GameObject("RateUs").AddComponent<RateUs>();
        FirstScene.Set(rateUs, "iOSAppID", "123456");
        FirstScene.Set(rateUs, "androidAppID", "com.studio.game");
        rateUs.gameplayNumber = 3;
        Assert.True(new GameObject("Copy").AddComponent<RateUs>() == null);
        Assert.False(RateUs.SharedInstance.ShowRateUsAtLevel(2));

        string prompt = Output(() => Assert.True(RateUs.SharedInstance.ShowRateUsAtLevel(3)), answer + "\n" + answer);

        Assert.Contains("123456", prompt);
        Assert.Contains("market://details?id=com.studio.game", prompt);
        // RATED and DECLINED are expected to store isRated 1 and REMIND 0. After a 1, level 3 no
        // longer prompts and ShowRateUs prints the thanks.
        Assert.Equal(isRated, PlayerPrefs.GetInt("isRated"));
        Assert.Equal(isRated == 0, rateUs.ShowRateUsAtLevel(3));
        Assert.Equal(isRated == 1, Output(() => rateUs.ShowRateUs(), answer).Contains("Thanks for Support!"));
    }
}
