using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's text component: shows its text and colour on the UI Text of the same object.
/// </summary>
public class MainFont : MonoBehaviour
{
    [Header("Text")]
    public Text text = null;

    public void SetText(string _text)
    {
        GetUIText().text = _text;
    }

    public string GetText()
    {
        return GetUIText().text;
    }

    public void SetColor(Color _color)
    {
        GetUIText().color = _color;
    }

    public Color GetColor()
    {
        return GetUIText().color;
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
