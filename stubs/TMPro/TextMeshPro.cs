// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI and TextMeshPro keep their text and colour; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    /// <summary>The UI text component.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The world-space text component; like the real one it lives beside a MeshRenderer, added on Awake when missing.</summary>
    public class TextMeshPro : TMP_Text
    {
        void Awake()
        {
            if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
        }
    }
}
