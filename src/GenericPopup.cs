/*
 * Keeps one popup factory alive across scenes and builds dialogs with up to three buttons from a
 * prefab. GenericPopup claims the static instance in Awake and destroys any later copy. Its Create
 * method instantiates the prefab as a child, resets its transform and passes the text and click
 * handlers to the prefab's PopupView. PopupView fills in the labels, wires each button to call its
 * handler with the popup GameObject, and hides any optional button left unset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GenericPopup : MonoBehaviour
{
    [SerializeField]
    private GameObject popupPrefab;

    private static GenericPopup _instance;

    public static GenericPopup SharedInstance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The first instance persists across scene loads, and a copy created later is destroyed at
    /// once, so only one stays alive.
    /// </summary>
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

    public PopupView Create(string heading, string body, string buttonTitle1, Action<GameObject> buttonClickEvent1,
        string buttonTitle2 = "", Action<GameObject> buttonClickEvent2 = null, string buttonTitle3 = "",
        Action<GameObject> buttonClickEvent3 = null)
    {
        // The popup is parented to the persistent object, and its scale and position are reset so
        // it sits at the parent's origin at unit size.
        GameObject popup = Instantiate(popupPrefab, this.transform);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;
        // The prefab must carry a PopupView component.
        PopupView popupView = popup.GetComponent<PopupView>();
        popupView.Init(heading, body, buttonTitle1, buttonClickEvent1, buttonTitle2, buttonClickEvent2, buttonTitle3,
            buttonClickEvent3);

        return popupView;
    }
}


public class PopupView : MonoBehaviour
{
    [SerializeField]
    Text headingText;

    [SerializeField]
    private Text bodyText;

    [SerializeField]
    private Button leftButton;

    [SerializeField]
    private Button middleButton;

    [SerializeField]
    private Button rightButton;

    [SerializeField]
    private Text leftButtonText;

    [SerializeField]
    private Text middleButtonText;

    [SerializeField]
    private Text rightButtonText;


    void Start()
    {
    }

    public void Init(string heading, string body, string buttonTitle1, Action<GameObject> buttonClickEvent1,
        string buttonTitle2, Action<GameObject> buttonClickEvent2, string buttonTitle3,
        Action<GameObject> buttonClickEvent3)
    {
        headingText.text = heading;
        bodyText.text = body;
        leftButtonText.text = buttonTitle1;
        // The left button is always wired, and each handler receives the popup's GameObject so it
        // can hide or destroy the popup.
        leftButton.onClick.AddListener(() => { buttonClickEvent1(this.gameObject); });

        // The second and third buttons stay visible when either a title or a handler is given; a
        // button is hidden only when both are empty.
        if (string.IsNullOrEmpty(buttonTitle2) && buttonClickEvent2 == null)
        {
            middleButton.gameObject.SetActive(false);
        }
        else
        {
            middleButtonText.text = buttonTitle2;
            middleButton.onClick.AddListener(() => { buttonClickEvent2(this.gameObject); });
        }

        if (string.IsNullOrEmpty(buttonTitle3) && buttonClickEvent3 == null)
        {
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            rightButtonText.text = buttonTitle3;
            rightButton.onClick.AddListener(() => { buttonClickEvent3(this.gameObject); });
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls the inherited Object.Destroy on the GameObject, which removes the whole popup, whereas
    /// Hide only deactivates it.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
