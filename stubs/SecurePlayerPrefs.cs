// Stand-in for the SecurePlayerPrefs plug-in: values are kept in PlayerPrefs, unencrypted.
using UnityEngine;

namespace Secure
{
    public static class SecurePlayerPrefs
    {
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void SetString(string key, string value, bool encrypt) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key) => PlayerPrefs.GetString(key);
    }
}
