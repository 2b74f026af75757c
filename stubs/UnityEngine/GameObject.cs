// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour: components, activation, messages by name, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, live, keptOnLoad;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { Engine.Created(this); }
        internal GameObject(string name, bool unused)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            bool was = activeInHierarchy;
            if (!value) { foreach (GameObject g in ActiveTree()) g.Deactivated(); }
            selfActive = value;
            if (value && !was && activeInHierarchy) ActivateTree();
        }

        // Objects of this hierarchy that are active in it, parents first.
        internal List<GameObject> ActiveTree()
        {
            var list = new List<GameObject>();
            if (activeInHierarchy) Collect(this, list);
            return list;
        }
        static void Collect(GameObject go, List<GameObject> list)
        {
            if (!go.selfActive) return;
            list.Add(go);
            foreach (Transform c in go.transform.children.ToList()) Collect(c.gameObject, list);
        }
        internal void ActivateTree()
        {
            if (!live) return;
            foreach (GameObject g in ActiveTree())
                foreach (Component c in g.components.ToList())
                    if (c is Behaviour b && g.activeInHierarchy && !b.destroyed) b.Activated();
        }
        void Deactivated()
        {
            foreach (Component c in components.ToList())
                if (c is Behaviour b) b.Deactivated();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && live && activeInHierarchy) b.Activated();
            return c;
        }

        public T GetComponent<T>() { return transform.GetComponent<T>(); }
        public Component GetComponent(Type type) { return transform.GetComponent(type); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return tag == t; }
        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour) Engine.Call(c, methodName, value);
        }
        public void BroadcastMessage(string methodName, object value)
        {
            foreach (GameObject g in ActiveTree()) g.SendMessage(methodName, value);
        }

        public static GameObject Find(string name)
        {
            // A name containing '/' is compared with each object's whole name in this stub, unlike
            // Unity, where GameObject.Find treats it as a path down the hierarchy. So
            // "Parent/Child" finds only an active object literally named that.
            return Engine.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that was never defined gives null in this stub, unlike Unity, which throws a
            // UnityException for an undefined tag.
            return Engine.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array in this stub, where Unity throws a
            // UnityException.
            return Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            return owner.components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }
        public T[] GetComponents<T>() { return owner.components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform c in t.children) Collect(c, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Every parent is searched here, active or not, unlike Unity, whose
            // GetComponentInParent skips GameObjects that are inactive in the hierarchy unless
            // includeInactive is passed as true.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.GetComponent<T>();
                if (c != null && !((Object)(object)c).destroyed) return c;
            }
            return default(T);
        }
        public void SendMessage(string methodName) { owner.SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true, awoken, started, onEnableSent;
        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (!gameObject.live || !gameObject.activeInHierarchy) return;
                if (value) Activated(); else if (onEnableSent) { onEnableSent = false; Engine.Call(this, "OnDisable", null); }
            }
        }
        public bool isActiveAndEnabled { get { return enabledSelf && gameObject.activeInHierarchy; } }

        internal void Activated()
        {
            if (!awoken) { awoken = true; if (this is MonoBehaviour) Engine.Call(this, "Awake", null); }
            if (enabledSelf && !onEnableSent && !destroyed && gameObject.activeInHierarchy) { onEnableSent = true; Engine.Call(this, "OnEnable", null); }
        }
        internal virtual void Deactivated()
        {
            if (onEnableSent) { onEnableSent = false; Engine.Call(this, "OnDisable", null); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Engine.Invocation { method = methodName, at = Time.time + time, repeat = repeatRate });
            Engine.Track(this);
        }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking(string methodName) { return invokes.Any(i => i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName, value, true), methodName);
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.Where(c => c.root == routine).ToList()) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToList()) c.Stop(); }

        internal override void Deactivated()
        {
            base.Deactivated();
            StopAllCoroutines();
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
