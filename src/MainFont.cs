using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's text component: keeps a text and a colour and shows them on the UI Text of the same
/// object when there is one.
/// </summary>
public class MainFont : MonoBehaviour
{
    [Header("Text")]
    public Text text = null;

    [Header("State")]
    public string currText = string.Empty;
    public Color currColor = new Color(1f, 1f, 1f, 1f);

    public void SetText(string _text)
    {
        currText = _text;

        Text uiText = GetUIText();
        if (uiText != null)
        {
            uiText.text = _text;
        }
    }

    public string GetText()
    {
        Text uiText = GetUIText();
        if (uiText != null)
        {
            return uiText.text;
        }
        return currText;
    }

    public void SetColor(Color _color)
    {
        currColor = _color;

        Text uiText = GetUIText();
        if (uiText != null)
        {
            uiText.color = _color;
        }
    }

    public Color GetColor()
    {
        Text uiText = GetUIText();
        if (uiText != null)
        {
            return uiText.color;
        }
        return currColor;
    }
    //---------------------------
    Text GetUIText()
    {
        if (text == null)
        {
            text = GetComponent<Text>();
        }
        return text;
    }
}
