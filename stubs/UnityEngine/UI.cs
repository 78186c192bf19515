// Stand-in for UnityEngine.UI (Graphic, Image, RawImage, Text, Selectable, Button, ScrollRect, CanvasScaler) and UnityEngine.Events (UnityEvent): state only, nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        /// <summary>
        /// No listener can be added in this stub, so Invoke calls nothing, unlike Unity, where it
        /// runs the listeners added through AddListener.
        /// </summary>
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        /// <summary>Sizes the RectTransform to the content's pixel size.</summary>
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>The sprite's pixel size at 100 pixels per unit.</summary>
        public override void SetNativeSize()
        {
            if (m_Sprite == null || rectTransform == null) return;
            float k = 100f / m_Sprite.pixelsPerUnit;
            rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width * k, m_Sprite.rect.height * k);
        }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
    }

    public class ScrollRect : UIBehaviour
    {
        [System.Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] float m_Horizontal, m_Vertical;
        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        /// <summary>Setting a position raises onValueChanged, as scrolling does.</summary>
        public float horizontalNormalizedPosition { get { return m_Horizontal; } set { m_Horizontal = value; onValueChanged.Invoke(normalizedPosition); } }
        /// <summary>
        /// This stub reads the value back from the stored fields, unlike Unity, which works it out
        /// from the content's bounds against the viewport.
        /// </summary>
        public Vector2 normalizedPosition { get { return new Vector2(m_Horizontal, m_Vertical); } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}
