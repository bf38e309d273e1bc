// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) { if (o) Engine.destroying.Add(o); }

        /// <summary>Copies a prefab or object with its components' fields; references into the original point at the copy.</summary>
        public static GameObject Instantiate(GameObject source, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            foreach (var c in source.components.Skip(1))
                copy.components.Add((Component)Activator.CreateInstance(c.GetType()));
            for (int i = 1; i < source.components.Count; i++)
            {
                var c = copy.components[i];
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(source.components[i]);
                        int at = v is Component vc ? source.components.IndexOf(vc) : -1;
                        f.SetValue(c, ReferenceEquals(v, source) ? copy : at >= 0 ? copy.components[at] : v);
                    }
            }
            copy.WakeUp();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool scene;
        bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            scene = true;
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes: Awake for a newly shown object waits for the next frame, and no
        /// OnEnable or OnDisable is sent, whereas Unity calls these inside SetActive.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading) WakeUp();
            return c;
        }

        internal void WakeUp()
        {
            if (scene && activeInHierarchy)
                foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Awaken();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null || !activeInHierarchy) return own;
            return transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Awaken()
        {
            if (awoken) return;
            awoken = true;
            Engine.Send(this, "Awake");
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public void Invoke(string method, float seconds) => Engine.invokes.Add((this, method, Engine.time + seconds));
    }

    public class Transform : Component
    {
        Transform up;
        Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>The rotation about z, in degrees.</summary>
        public float angle;

        public Vector3 position
        {
            // A child's world position is its parent's position plus its offset, with no parent
            // scale or rotation applied, unlike Unity.
            get => up is null ? local : up.position + local;
            set => local = up is null ? value : value - up.position;
        }

        public Transform parent { get => up; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            var world = position;
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
            position = world;
        }

        /// <summary>
        /// Only z turns the object; x and y are ignored, unlike Unity.
        /// </summary>
        public void Rotate(float x, float y, float z) => angle += z;
    }
}
