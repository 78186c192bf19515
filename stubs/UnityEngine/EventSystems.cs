// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem, the input modules and PointerEventData; no input is read, the host or a test sets the state.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components; a MonoBehaviour, as in Unity.</summary>
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem currentValue;
        GameObject selected;

        /// <summary>The last enabled EventSystem.</summary>
        public static EventSystem current { get { return currentValue; } set { currentValue = value; } }
        public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
        public GameObject currentSelectedGameObject { get { return selected; } }

        void OnEnable() { currentValue = this; }
        void OnDisable() { if (currentValue == this) currentValue = null; }
    }

    public class AbstractEventData { }
    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject pointerDrag;
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
    }

    /// <summary>Keeps one PointerEventData per pointer id; a pointer is over an object when its pointerEnter is set.</summary>
    public abstract class PointerInputModule : BaseInputModule
    {
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(EventSystem.current) { pointerId = id };
                m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }
        public override bool IsPointerOverGameObject(int pointerId)
        {
            return m_PointerData.TryGetValue(pointerId, out PointerEventData d) && d.pointerEnter != null;
        }
    }

    public class StandaloneInputModule : PointerInputModule { }
}
