/*
 * Mission button that keeps its level and mission indices and shows a disabled state by turning
 * off interaction and halving its label's opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Button button;
    public Text text;
    public int level;
    public int mission;

    private void Awake()
    {
        if (button == null)
        {
            button = this.GetComponent<Button>();
        }
    }

    public void SetButtonActive(bool value)
    {
        // Looked up here as well because this can be called before Awake has run.
        if (button == null)
        {
            button = this.GetComponent<Button>();
        }
        button.interactable = value;

        if (value)
        {
            // Only alpha changes; the label's RGB colour is kept.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        }
        else
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0.5f);
        }

    }
}
