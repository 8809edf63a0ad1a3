// Stand-in for the Unity Ads SDK: Initialize records and logs the game ID and test flag; no ad is served.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static string gameId { get; private set; }
        public static bool testMode { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Advertisement.testMode = testMode;
            Debug.Log("Ads initialized with game ID " + gameId + ", test mode " + testMode);
        }
    }
}
