// Stand-in for the Unity engine's UnityEngine.Object: lifetime (a destroyed object compares == null), Destroy, DontDestroyOnLoad, Instantiate (clones the hierarchy with its serialized fields), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        static int nextInstanceID = 1;
        readonly int instanceID = nextInstanceID++;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return instanceID; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && IsNull(this); }
        public override int GetHashCode() { return instanceID; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) Engine.DestroyLater(obj, t);
            else Engine.pendingDestroy.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            // A GameObject or Component that is not a root marks its root as kept here, while
            // Unity only warns that DontDestroyOnLoad works for root GameObjects and does not keep
            // the object.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // Only GameObjects and Components can be cloned here: any other Object, such as a
            // ScriptableObject or a Material, fails this cast with InvalidCastException, where
            // Unity copies it.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (place) copy.transform.SetPositionAndRotation(position, rotation);
            Cloner.CopyFields(map);
            Engine.Created(copy);
            copy.ActivateTree();
            return map[original];
        }
    }

    // Copies a hierarchy as Unity's serializer would: serialized fields are copied, references into the hierarchy point into the copy.
    static class Cloner
    {
        public static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.selfActive = source.selfActive;
            map[source] = copy;
            Transform t = source.transform, ct = copy.transform;
            ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
            map[t] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in t.children)
                CopyTree(child.gameObject, map).transform.SetParent(ct, false);
            return copy;
        }

        public static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToList())
            {
                if (!(pair.Key is Component src) || pair.Key is Transform) continue;
                if (src is Behaviour b) ((Behaviour)pair.Value).enabledSelf = b.enabledSelf;
                foreach (FieldInfo f in SerializedFields(src.GetType()))
                    f.SetValue(pair.Value, CopyValue(f.GetValue(src), f.FieldType, map));
            }
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy, while Unity's serializer turns a null array or
            // List into an empty one and a null field of a serializable class into a new instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), null, map), i);
                return na;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in l) nl.Add(CopyValue(e, null, map));
                return nl;
            }
            Type vt = value.GetType();
            if ((vt.IsClass && vt != typeof(string)) || (vt.IsValueType && !vt.IsPrimitive && !vt.IsEnum && vt.Namespace != "UnityEngine"))
            {
                object n = vt.IsValueType ? value : Activator.CreateInstance(vt, true);
                // Every field of a nested value except [NonSerialized] ones is copied, private and
                // readonly ones included, while Unity copies only the public or [SerializeField]
                // fields of a serializable class or struct.
                foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(value), f.FieldType, map));
                return n;
            }
            return value;
        }
    }
}
