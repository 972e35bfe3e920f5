// Stand-in for the Unity engine (not the engine): objects, components and transforms,
// with only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A destroyed object is null to == and to a bool test, as in the engine.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            // Only the same reference is equal here, so a destroyed object does not equal null
            // through Equals; Unity's Equals compares as its == does.
            return ReferenceEquals(this, o);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = original as GameObject ?? ((Component)(Object)original).gameObject;
            // The copy keeps the original's name in this stub; Unity names it with a "(Clone)"
            // suffix.
            GameObject copy = go.Clone(null);
            Engine.Activate(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[go.components.IndexOf((Component)(Object)original)];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject go = original as GameObject ?? ((Component)(Object)original).gameObject;
            Vector3 old = go.transform.position;
            go.transform.position = position;
            // The rotation argument is ignored in this stub; Unity gives the copy that rotation.
            T copy = Instantiate(original);
            go.transform.position = old;
            return copy;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject", params Type[] types) : this(name, types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            Engine.objects.Add(this);
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        GameObject(string name, Transform transform)
        {
            this.name = name;
            Attach(transform);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Only becoming active triggers anything here; Unity also calls OnDisable on the
            // behaviours when an active object is deactivated.
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!Engine.building && Engine.objects.Contains(this) && activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>
        /// Sends a message to every MonoBehaviour here, as an animation event or the engine does.
        /// </summary>
        public void SendMessage(string methodName, object arg = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(mb, methodName, arg);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here; Unity throws for it.
            return Engine.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        /// <summary>
        /// A copy of this object, its children and its components with their field values; fields
        /// that point inside the copied tree point at the copies.
        /// </summary>
        internal GameObject Clone(Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(parent, map);
            foreach (Object o in map.Values.ToList())
            {
                if (o is Component c)
                {
                    foreach (var f in Engine.Fields(c.GetType()))
                    {
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                    }
                }
            }
            return copy;
        }

        GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            Transform t = (Transform)transform.Copy();
            GameObject copy = new GameObject(name, t) { tag = tag, layer = layer, active = active };
            Engine.objects.Add(copy);
            map[this] = copy;
            map[transform] = t;
            t.SetParent(parent, false);
            foreach (Component c in components.Skip(1))
            {
                Component cc = c.Copy();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.CloneTree(t, map);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal bool awoken;
        internal bool started;

        internal virtual Component Copy()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = false;
            c.started = false;
            c.id = ++lastId;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                bool was = _enabled;
                _enabled = value;
                // Disabling calls nothing here; Unity calls OnDisable when an enabled behaviour on
                // an active object is disabled.
                if (value && !was && awoken && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Time.time + time, repeat = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        /// <summary>
        /// The world position, through the parent.
        /// </summary>
        public Vector3 position
        {
            // Adds the parent's position only and ignores its rotation and scale; Unity's world
            // position takes both into account.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal override Component Copy()
        {
            Transform t = (Transform)base.Copy();
            t._parent = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
    }
}
