/*
 * Keeps one loader object alive across scene loads, starting hidden, and lets any code show or
 * hide it through static calls.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    private static Loader _instance;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            gameObject.SetActive(false);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Later copies are destroyed at once, so _instance keeps referring to the first
            // object.
            DestroyImmediate(gameObject);
        }
    }
    public static void Show()
    {
        // Before the first Awake, Show and Hide only log and return.
        if (_instance == null)
        {
            Debug.Log("Loader is NULL.");
            return;
        }
        _instance.gameObject.SetActive(true);
    }
    public static void Hide()
    {
        if (_instance == null)
        {
            Debug.Log("Loader is NULL.");
            return;
        }
        _instance.gameObject.SetActive(false);
    }
}
