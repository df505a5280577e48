// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Engine.cs runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        // False for null and for destroyed objects, as in Unity.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.m_destroyed;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The position and rotation are set as local values, while Unity sets them in world
            // space; the two agree only when the copy has no parent.
            Object copy = Engine.instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
            t.localPosition = position;
            t.localRotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Engine.destroy(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        // A prefab asset: it and its children are never live.
        internal bool m_isTemplate;
        /// <summary>
        /// Any string is accepted, unlike Unity, where setting a tag that is not defined in the
        /// project throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            Engine.s_roots.Add(t);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed) return false;
                Transform p = transform.m_parent;
                return p == null ? !m_isTemplate : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.sync(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.sync(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in m_components.ToArray())
            {
                Engine.send(c, methodName);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_onEnabled;
        internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        internal virtual bool isEnabled { get { return true; } }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Engine.sync(this);
            }
        }

        internal override bool isEnabled { get { return m_enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // The owner's active state is not checked, unlike Unity, which logs an error and does
            // not start a coroutine on an inactive game object.
            Engine.Routine r = new Engine.Routine { owner = this, body = routine };
            Engine.s_routines.Add(r);
            Engine.advance(r);
        }
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Local values are kept when the parent changes.
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                // This keeps the local values, unlike Unity's parent setter, which keeps the world
                // position, rotation and scale.
                if (m_parent != null) m_parent.m_children.Remove(this);
                else Engine.s_roots.Remove(this);
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                else Engine.s_roots.Add(this);
                Engine.sync(gameObject);
            }
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        internal Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
    }
}
