// Stand-in for Unity's object model (Object, ScriptableObject, GameObject, Component, MonoBehaviour):
// only what the scripts call. Host runs the engine's calls to Awake, Start, Update, OnGUI, OnDisable
// and OnDestroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        internal bool m_destroying;
        string m_name = "";

        public Object()
        {
            Host.s_objects.Add(this);
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>Destroys at the end of the frame; a destroyed object compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            if (obj && !obj.m_destroying)
            {
                obj.m_destroying = true;
                Host.s_destroying.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            Host.s_objects.Remove(obj);
            if (obj is GameObject go)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components.ToArray())
                    DestroyNow(c);
                return;
            }
            obj.m_destroyed = true;
            // Only OnDestroy runs here; Unity first calls OnDisable on a behaviour that is still
            // enabled on an active object.
            if (obj is MonoBehaviour mb && mb.m_awoken)
                Host.Call(mb, "OnDestroy");
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
                return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = Activator.CreateInstance<T>();
            Host.InitSerialized(instance);
            return instance;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
        }

        public int layer { get; set; }

        public bool activeSelf { get; private set; }

        public T AddComponent<T>() where T : Component, new()
        {
            return Host.Add<T>(this);
        }

        /// <summary>No children here, so this sets the object itself; deactivating calls OnDisable.</summary>
        public void SetActiveRecursively(bool state)
        {
            bool disabling = activeSelf && !state;
            activeSelf = state;
            // Reactivating calls nothing in this stub, whereas Unity calls OnEnable.
            if (disabling)
                foreach (Component c in m_components.ToArray())
                    if (c is MonoBehaviour mb && mb)
                        Host.Call(mb, "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even on an inactive object here; Unity refuses that with an
            // error.
            Coroutine coroutine = new Coroutine(this, routine);
            Host.s_coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine
    {
        readonly MonoBehaviour m_owner;
        readonly IEnumerator m_routine;
        object m_wait;
        int m_frame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }

        internal bool Alive
        {
            get { return !m_done && m_owner && m_owner.gameObject.activeSelf; }
        }

        internal bool Ready
        {
            get
            {
                WaitForSeconds seconds = m_wait as WaitForSeconds;
                if (seconds != null)
                    return Time.time >= seconds.m_until;
                Coroutine inner = m_wait as Coroutine;
                if (inner != null)
                    return !inner.Alive;
                return Time.frameCount > m_frame;
            }
        }

        internal void Step()
        {
            if (!m_routine.MoveNext())
            {
                m_done = true;
                return;
            }
            m_wait = m_routine.Current;
            m_frame = Time.frameCount;
            WaitForSeconds seconds = m_wait as WaitForSeconds;
            if (seconds != null)
                seconds.m_until = Time.time + seconds.m_seconds;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        internal float m_until;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
