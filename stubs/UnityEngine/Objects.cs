// Stand-in for UnityEngine's object model (not Unity's code): Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform and RectTransform, with the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
        internal bool destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject", bool ui = false)
        {
            this.name = name;
            transform = ui ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (Engine.building) return;
            if (!was && activeInHierarchy) Wake();
            else if (was && !activeInHierarchy) Sleep();
        }

        internal void Wake()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (!mb.awoken) { mb.awoken = true; Engine.Call(mb, "Awake"); }
                    if (mb.enabled) Engine.Call(mb, "OnEnable");
                }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
        }

        void Sleep()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) { Engine.StopRoutines(mb); if (mb.enabled) Engine.Call(mb, "OnDisable"); }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Sleep();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Serialization.FillDefaults(c);
            if (!Engine.building && activeInHierarchy && c is MonoBehaviour mb) { mb.awoken = true; Engine.Call(mb, "Awake"); Engine.Call(mb, "OnEnable"); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value)) found = true;
            if (!found) Engine.Report("SendMessage " + methodName + " has no receiver on " + name + "!");
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity's Find also accepts a path, such as a parent's
            // name, a slash and a child's name.
            foreach (GameObject go in Engine.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        internal bool gone => destroyed || owner == null || owner.destroyed;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !gone && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Adds only the parent's position and ignores the parent's rotation and scale; Unity
            // transforms the local position by all three.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            // Parent and local angles are summed axis by axis; Unity composes the rotations, which
            // gives other angles once more than one axis is turned.
            get => parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles;
            set => localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles;
        }

        public Vector3 forward
        {
            get
            {
                Vector3 e = eulerAngles * Mathf.Deg2Rad;
                return new Vector3((float)(Math.Cos(e.x) * Math.Sin(e.y)), (float)-Math.Sin(e.x), (float)(Math.Cos(e.x) * Math.Cos(e.y)));
            }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A fixed 100 by 100 rectangle that anchors and parent never change; in Unity rect is
        /// computed from them.
        /// </summary>
        public Rect rect = new Rect(0, 0, 100, 100);
        public Vector2 anchorMin;
        public Vector2 anchorMax = Vector2.one;
        /// <summary>
        /// Reads and writes localPosition's x and y; Unity measures anchoredPosition from the
        /// anchors' reference point, so the two differ whenever that point is away from the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    /// Unity's serializer keeps no field null: strings "", arrays and lists empty, [Serializable] classes new.
    public static class Serialization
    {
        public static void FillDefaults(object o, int depth = 0)
        {
            if (o == null || depth > 8 || o.GetType().Assembly == typeof(Serialization).Assembly) return;
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                Type t = f.FieldType;
                object v = f.GetValue(o);
                if (typeof(Object).IsAssignableFrom(t)) continue;
                if (v == null)
                {
                    if (t == typeof(string)) v = string.Empty;
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(t);
                    f.SetValue(o, v);
                }
                if (v is IEnumerable items && !(v is string))
                {
                    foreach (object item in items) if (item != null && !item.GetType().IsPrimitive) FillDefaults(item, depth + 1);
                }
                else if (v != null && t.IsClass && t.IsSerializable && !(v is string)) FillDefaults(v, depth + 1);
            }
        }
    }
}
