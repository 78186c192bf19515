// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: coroutines, Invoke, enabled.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject { get { return gameObjectValue; } internal set { gameObjectValue = value; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public override string name { get { return gameObjectValue != null ? gameObjectValue.name : base.name; } set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; } }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) PlayerLoop.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObjectValue != null && gameObjectValue.activeInHierarchy; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal double resumeAt;
        internal bool done;
        internal bool endOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableCalled;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
    }
}
