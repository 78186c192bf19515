// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, local and world position, rotation, scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        Vector3 localPositionValue = Vector3.zero;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        internal void AdoptParent(Transform p) { parentValue = p; }
        public Transform parent { get { return parentValue; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t.parentValue != null) t = t.parentValue; return t; } }
        public int childCount { get { return children.Count; } }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            if (parentValue != null) parentValue.children.Remove(this);
            else PlayerLoop.RootChanged(gameObject, false);
            parentValue = (p == null) ? null : p;
            if (parentValue != null) parentValue.children.Add(this);
            else PlayerLoop.RootChanged(gameObject, true);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = parentValue != null ? parentValue.lossyScale : Vector3.one;
                localScaleValue = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) PlayerLoop.ActivationChanged(gameObject, nowActive);
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>
        /// A root transform always gives 0 in this stub, unlike Unity, where a root object gets its
        /// index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentValue == null ? 0 : parentValue.children.IndexOf(this); }

        //---- local values
        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

        //---- world values
        public Vector3 lossyScale
        {
            get
            {
                if (parentValue == null) return localScaleValue;
                return Vector3.Scale(parentValue.lossyScale, localScaleValue);
            }
        }
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }
        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        /// <summary>With centred anchors the anchored position is the local position.</summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        /// <summary>
        /// Returns and sets localPosition whatever the anchors and pivot are, unlike Unity, where
        /// the anchored position is the pivot's offset from the anchor reference point.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }
}
