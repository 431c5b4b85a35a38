// Stand-in for the Unity engine (not the engine itself): objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        // Copies the object with its children and components; references into the copy are
        // pointed at the copy, the rest stay. The copy's behaviours get Awake at once.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            // The rotation argument is ignored in this stub, whereas Unity gives the copy that
            // rotation.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<MonoBehaviour> copies = new List<MonoBehaviour>();
            GameObject copy = CopyTree(source, map, copies);
            foreach (Object o in map.Values)
            {
                Remap(o, map);
            }
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            Engine.Awake(copies);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<MonoBehaviour> copies)
        {
            GameObject go = (GameObject)source.Copy();
            go.prefab = false;
            go.destroyed = false;
            go.components = new List<Component>();
            Engine.objects.Add(go);
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component cc = (Component)c.Copy();
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    Engine.behaviours.Add(mb);
                    copies.Add(mb);
                }
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map, copies);
            }
            return go;
        }

        // Fields holding copied objects, or arrays and lists of them, point at the copies;
        // every array, list and dictionary gets its own copy, as each instance keeps its own.
        static void Remap(Object o, Dictionary<Object, Object> map)
        {
            for (Type t = o.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    if (v is Object u && map.TryGetValue(u, out Object mapped))
                    {
                        f.SetValue(o, mapped);
                    }
                    else if (v is Array a)
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                        {
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                            {
                                na.SetValue(m, i);
                            }
                        }
                        f.SetValue(o, na);
                    }
                    else if (v is IList l && v.GetType().IsGenericType)
                    {
                        IList nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l)
                        {
                            nl.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        }
                        f.SetValue(o, nl);
                    }
                    else if (v is IDictionary && v.GetType().IsGenericType)
                    {
                        f.SetValue(o, Activator.CreateInstance(v.GetType(), v));
                    }
                }
            }
        }

        // Removes the object and its children at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; a component passed here stays in place in this stub,
            // whereas Unity removes it.
            if (obj is GameObject go)
            {
                Engine.toDestroy.Add(go);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal bool prefab, destroyed;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // In the running scene, not destroyed, not a prefab, and active with all its parents.
        internal bool Live
        {
            get
            {
                Transform root = transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                return !destroyed && !root.gameObject.prefab && activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // object's behaviours.
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Only a whole-name match is found in this stub, whereas Unity also accepts a path
            // separated by slashes.
            return Engine.objects.Find(o => o.name == name && o.Live);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    // Position is the parent's position plus localPosition: no rotation or scale in the sum.
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        // Host: the child at that index.
        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
    }

    // The engine calls a script's own Awake, Start, FixedUpdate, Update and message methods by name.
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
