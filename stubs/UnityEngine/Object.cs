// Stand-in for UnityEngine.Object: Unity's null semantics, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal bool destroyed;
        internal int instanceId = nextId++;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        //---- lifetime
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in PlayerLoop.AllSceneObjects())
                foreach (Component c in go.components)
                    if (c is T t && go.activeInHierarchy) return t;
            return null;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Clone(original, null);
            Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        static Object Clone(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = nextId++;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var newBehaviours = new List<MonoBehaviour>();
            GameObject clone = CloneHierarchy(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component src) CopyComponent(src, (Component)pair.Value, map, newBehaviours);
            clone.transform.SetParent(parent, false);
            PlayerLoop.Register(clone);
            PlayerLoop.AwakeNew(newBehaviours);
            return map[original];
        }

        static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false, src.transform is RectTransform ? new RectTransform() : new Transform());
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component nc = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                if (!(c is Transform)) go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map, List<MonoBehaviour> newBehaviours)
        {
            if (src is Transform st)
            {
                var dt = (Transform)dst;
                dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
                if (st is RectTransform sr && dt is RectTransform dr) { dr.anchoredPosition3D = sr.anchoredPosition3D; dr.sizeDelta = sr.sizeDelta; }
                return;
            }
            bool script = src is MonoBehaviour;
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.Name == "gameObjectValue") continue;
                    // Scripts copy what Unity serializes; built-in stand-in components copy all their state.
                    if (script && t != typeof(Behaviour) && !IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
            if (dst is MonoBehaviour mb) newBehaviours.Add(mb);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsStatic) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is string || t.IsPrimitive || t.IsEnum || v is Delegate) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsClass && t.IsSerializable)
            {
                object n = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
