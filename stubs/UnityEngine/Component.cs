// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, written from the game's
// calls: component lookups, enabled with OnEnable/OnDisable, Invoke timers and coroutines by name.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components forward lookups and tags to their GameObject. Setting enabled sends OnEnable or
    /// OnDisable through Engine only for a MonoBehaviour that has woken and is not destroyed, on an
    /// active, non-template object. Invoke timers and coroutines are handed to Engine by method
    /// name.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        // Legacy shortcuts.
        public Animation animation => GetComponent<Animation>();
        public Camera camera => GetComponent<Camera>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && !gameObject.template && gameObject.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal readonly IEnumerator routine;
        internal int startFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        { this.owner = owner; this.methodName = methodName; this.routine = routine; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Timers count scaled time; they keep running while the object is inactive, as in Unity.
        public void Invoke(string methodName, float time) => Engine.AddTimer(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddTimer(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelTimers(this, methodName);

        public Coroutine StartCoroutine(string methodName)
        {
            object r = Engine.CallMethod(this, methodName, null);
            return r is IEnumerator e ? Engine.StartRoutine(this, methodName, e) : null;
        }
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);
        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);
    }
}
