// Stands in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        /// <summary>
        /// The original must be a GameObject carrying a build function, as Resources.Load makes,
        /// and the copy is built fresh rather than cloned from the original's current state. Unity
        /// clones any Object and names the copy with a "(Clone)" suffix, but here the copy keeps
        /// the original's name.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject copy = ((GameObject)(Object)original).build();
            copy.name = original.name;
            Engine.Place(copy, parent);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        /// <summary>
        /// Casts the argument to GameObject, so passing a component throws here, while Unity
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                T found = Engine.FindActive<T>(root);
                if (found != null) { return found; }
            }
            return null;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return this == o as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        internal bool inWorld, kept;
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) { return; }
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) { return (T)(object)c; }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) { return; }
                isEnabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, notified, started;

        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, null, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, null, time, repeatRate); }
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(this, routine); }
    }

    public sealed class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only the z turn of each transform counts, summed up the parent chain; Unity composes the
        /// full three-axis rotation.
        /// </summary>
        internal float angle { get { return localEulerAngles.z + (parentTransform == null ? 0 : parentTransform.angle); } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null) { return localPosition; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Mathf.Rotate(new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z), parentTransform.angle);
                return parentTransform.position + p;
            }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Mathf.Rotate(value - parentTransform.position, -parentTransform.angle);
                localPosition = new Vector3(Divide(p.x, s.x, localPosition.x), Divide(p.y, s.y, localPosition.y), p.z);
            }
        }

        public Vector3 up
        {
            get { return Mathf.Rotate(new Vector3(0, 1, 0), angle); }
            set
            {
                float world = (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI);
                float local = world - (parentTransform == null ? 0 : parentTransform.angle);
                localEulerAngles = new Vector3(0, 0, ((local % 360) + 360) % 360);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                float worldAngle = angle;
                SetParent(value);
                position = worldPosition;
                localEulerAngles.z = worldAngle - (value == null ? 0 : value.angle);
                Vector3 s = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, s.x, localScale.x), Divide(worldScale.y, s.y, localScale.y), Divide(worldScale.z, s.z, localScale.z));
                Engine.Refresh(gameObject);
            }
        }

        static float Divide(float a, float b, float otherwise) { return b == 0 ? otherwise : a / b; }

        internal void SetParent(Transform value)
        {
            bool world = Engine.InWorld(gameObject);
            if (parentTransform != null) { parentTransform.children.Remove(this); }
            else if (gameObject.inWorld) { Engine.roots.Remove(gameObject); gameObject.inWorld = false; }
            parentTransform = value;
            if (value != null) { value.children.Add(this); }
            else if (world) { Engine.roots.Add(gameObject); gameObject.inWorld = true; }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part && !c.gameObject.destroyed);
                if (t == null) { return null; }
            }
            return t;
        }

        public void Translate(Vector3 translation) { position += Mathf.Rotate(translation, angle); }
    }
}
