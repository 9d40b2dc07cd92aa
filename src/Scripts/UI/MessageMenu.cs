/*
 * Dialog view whose title and message text are set through null-guarded properties, and whose
 * confirm and cancel buttons raise onConformClick and onCancelClick. A listener added to those
 * events serves one click only. After a button invokes its event, that event's runtime listeners
 * are removed, so the next message must add its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using WelbeVel.Menus;

public class MessageMenu : MonoBehaviour
{
    public Text titelText;

    public Text text;

    public Button conformButton;

    public Button cancelButton;

    public MessageType messageType;

    /// <summary>
    /// Filled by whoever opens the dialog; hidden in the Inspector because listeners are added at
    /// runtime.
    /// </summary>
    [HideInInspector]
    public UnityEvent onConformClick;

    [HideInInspector]
    public UnityEvent onCancelClick;

    public string titel
    {
        get
        {
            // A missing Text component reads as an empty string and ignores writes, so callers
            // need no null check.
            if (titelText == null)
            {
                return string.Empty;
            }

            return titelText.text;
        }
        set
        {
            if (titelText == null)
            {
                return;
            }

            titelText.text = value;
        }
    }

    public string message
    {
        get
        {
            if (text == null)
            {
                return string.Empty;
            }

            return text.text;
        }
        set
        {
            if (text == null)
            {
                return;
            }

            text.text = value;
        }
    }

    void Awake()
    {
        if (conformButton != null)
        {
            conformButton.onClick.AddListener(delegate ()
            {
                if (onConformClick != null)
                {
                    onConformClick.Invoke();
                    // Clearing after invoking keeps handlers from an earlier message from running
                    // on a later one.
                    onConformClick.RemoveAllListeners();
                }
            });
        }

        if (cancelButton != null)
        {
            cancelButton.onClick.AddListener(delegate ()
            {
                if (onCancelClick != null)
                {
                    onCancelClick.Invoke();
                    // Only the pressed button's event is cleared; the other event keeps its
                    // listeners.
                    onCancelClick.RemoveAllListeners();
                }
            });
        }
    }
}
