// Stand-in for UnityEngine.GameObject: components, children, activation that drives OnEnable/OnDisable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;
        Transform transformValue;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.gameObject = this;
            components.Add(transformValue);
            if (register) PlayerLoop.Register(this);
        }
        /// <summary>Makes a GameObject with a RectTransform, as UI objects have.</summary>
        public static GameObject CreateUI(string name)
        {
            var go = new GameObject(name, false, new RectTransform());
            PlayerLoop.Register(go);
            return go;
        }
        internal GameObject(string name, bool register, Transform t)
        {
            this.name = name;
            transformValue = t;
            t.gameObject = this;
            components.Add(t);
            if (register) PlayerLoop.Register(this);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isPrefab || !activeSelfValue) return false;
                Transform p = transformValue.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            bool after = activeInHierarchy;
            if (before != after) PlayerLoop.ActivationChanged(this, after);
        }

        //---- components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c;
            if (type == typeof(RectTransform) && !(transformValue is RectTransform))
            {
                // As in Unity, a RectTransform replaces the plain Transform.
                var rt = new RectTransform();
                rt.gameObject = this;
                Transform old = transformValue;
                rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
                Transform p = old.parent;
                int index = old.GetSiblingIndex();
                components[components.IndexOf(old)] = rt;
                transformValue = rt;
                foreach (Transform child in old.children.ToArray()) { child.SetParent(rt, false); }
                if (p != null) { p.children[index] = rt; rt.AdoptParent(p); }
                return rt;
            }
            if (type == typeof(RectTransform) || type == typeof(Transform)) return transformValue;
            c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) PlayerLoop.AwakeNew(new List<MonoBehaviour> { mb });
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy && !go.isPrefab) || (!includeInactive && go.isPrefab && !go.activeSelfValue)) return;
            foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in go.transformValue.children) Collect(child.gameObject, includeInactive, list);
        }
    }
}
