// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (scripts, coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A component forwards its lookups, messages, tag and shortcuts to its GameObject (go), and
    /// keeps its name there once it has one. A change of enabled calls OnEnable or OnDisable
    /// through Engine only after the component has woken, on an active object, and not once it is
    /// destroyed. Coroutines and Invoke timers also run through Engine, and each MonoBehaviour
    /// keeps its own coroutine list so StopCoroutine can find them by routine or method name.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.CompareTag(t);

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string type) => go.GetComponent(type);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => go.GetComponentsInChildren(type, includeInactive);
        public T[] GetComponentsInParent<T>() => go.GetComponentsInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive) => go.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string method) => go.SendMessage(method);
        public void SendMessage(string method, object value) => go.SendMessage(method, value);
        public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, options);
        public void SendMessage(string method, object value, SendMessageOptions options) => go.SendMessage(method, value, options);
        public void SendMessageUpwards(string method) => go.SendMessageUpwards(method);
        public void SendMessageUpwards(string method, object value) => go.SendMessageUpwards(method, value);
        public void SendMessageUpwards(string method, object value, SendMessageOptions options) => go.SendMessageUpwards(method, value, options);
        public void SendMessageUpwards(string method, SendMessageOptions options) => go.SendMessageUpwards(method, options);
        public void BroadcastMessage(string method) => go.BroadcastMessage(method);
        public void BroadcastMessage(string method, object value) => go.BroadcastMessage(method, value);
        public void BroadcastMessage(string method, SendMessageOptions options) => go.BroadcastMessage(method, options);
        public void BroadcastMessage(string method, object value, SendMessageOptions options) => go.BroadcastMessage(method, value, options);

        internal override void DestroyNow() { if (go != null) go.RemoveComponent(this); else base.DestroyNow(); }
        // Component shortcuts of the old engine.
        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public Rigidbody rigidbody => go.rigidbody;
        public Animation animation => go.animation;
        public Camera camera => go.camera;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go != null && go.activeInHierarchy && !destroyed) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Engine.Invoke(this, methodName, value, true);
            if (r is IEnumerator e) return Engine.StartCoroutine(this, e, methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.ToArray()) if (c.routine == routine) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public bool IsInvoking() => Engine.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }
}
