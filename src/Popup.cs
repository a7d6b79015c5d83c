/*
 * A one-button message popup. Show sets both texts, stores the close callback, activates the
 * object and then runs onShow. Pressing Escape while the popup is active hides it and calls the
 * stored close callback.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    [SerializeField]
    TextMesh _Message, _ButtonText;

    System.Action _OnClose;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && gameObject.activeInHierarchy)
        {
            Hide();
        }
    }

    public void Show(string message, string buttonText = "OK", System.Action onShow = null, System.Action onClose = null)
    {
        _Message.text = message;
        _ButtonText.text = buttonText;
        _OnClose = onClose;
        gameObject.SetActive(true);
        if (onShow != null)
            onShow();
    }

    void Hide()
    {
        gameObject.SetActive(false);
        if (_OnClose != null)
            _OnClose();
    }
}
