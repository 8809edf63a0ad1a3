// Stand-in for Unity's scene, networking, UI and purchasing modules: the members that the scripts call.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene loading, web requests and UI widgets are cut down to what the scripts call; requests
    /// read file URIs from disk and other URIs over HTTP.
    /// </summary>
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static int activeScene;

        /// <summary>
        /// The scene becomes active at once and the operation is already done, unlike Unity, which
        /// loads over later frames and unloads the previous scene's objects.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Debug.Log("Scene " + sceneBuildIndex + " loaded");
            activeScene = sceneBuildIndex;
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => new Scene { buildIndex = activeScene };
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();
        private string url;

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public string error => downloadHandler.response.Exception?.InnerException.Message;

        public AsyncOperation SendWebRequest()
        {
            downloadHandler.response = Task.Run(() =>
            {
                Uri uri = new Uri(url);
                return uri.IsFile ? File.ReadAllTextAsync(uri.LocalPath) : Http.GetStringAsync(uri);
            });
            return new AsyncOperation { task = downloadHandler.response };
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        internal Task<string> response;
        public string text => response.Result;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount;
    }

    public class Button : MonoBehaviour
    {
        // Not serialized, so a copy has none of its original's listeners.
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
