// The UnityEngine stand-in's own host API (not Unity's): builds objects as a scene or prefab would,
// sets serialized fields as the engine's loader does, registers Resources, runs frames, clicks a
// point and lists the controls drawn in the last frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public sealed class Control
        {
            public readonly string Kind;
            public readonly string Text;
            public readonly Rect Rect;

            internal Control(string kind, string text, Rect rect)
            {
                Kind = kind;
                Text = text;
                Rect = rect;
            }

            public override string ToString()
            {
                return Kind + " \"" + Text + "\" at " + Rect;
            }
        }

        const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<Object> s_objects = new List<Object>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_destroying = new List<Object>();
        static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        static Vector2? s_click;

        /// <summary>Every Debug line, errors as "Error: ..." and warnings as "Warning: ...".</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>The controls drawn in the last frame: the screen.</summary>
        public static List<Control> Controls { get; private set; } = new List<Control>();

        /// <summary>A new object holding one component, its fields given as name, value pairs.</summary>
        public static T Spawn<T>(string name, params object[] fields) where T : Component, new()
        {
            return Add<T>(new GameObject(name), fields);
        }

        /// <summary>Adds a component, sets its fields, then runs Awake, as loading a scene does.</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
        {
            T component = new T();
            component.gameObject = go;
            go.m_components.Add(component);
            InitSerialized(component);
            SetFields(component, fields);
            if (component is MonoBehaviour mb)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
            }
            return component;
        }

        /// <summary>An asset, its fields given as name, value pairs.</summary>
        public static T Create<T>(string name, params object[] fields) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            SetFields(asset, fields);
            return asset;
        }

        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, kFields);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        static void SetFields(object target, object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
                SetField(target, (string)fields[i], fields[i + 1]);
        }

        /// <summary>What Resources.Load answers for this path.</summary>
        public static void AddResource(string path, Object asset)
        {
            s_resources[path] = asset;
        }

        internal static Object Load(string path, Type type)
        {
            Object asset;
            if (s_resources.TryGetValue(path, out asset) && asset && type.IsInstanceOfType(asset))
                return asset;
            return null;
        }

        /// <summary>The next frame's OnGUI gives this point (GUI coordinates) to the button holding it.</summary>
        public static void Click(Vector2 point)
        {
            s_click = point;
        }

        /// <summary>Clicks the middle of the control last drawn with this text.</summary>
        public static void Click(string text)
        {
            Control control = Controls.FindLast(c => c.Text == text);
            if (control == null)
                throw new InvalidOperationException("Nothing on the screen reads \"" + text + "\"");
            Click(new Vector2(control.Rect.x + control.Rect.width / 2, control.Rect.y + control.Rect.height / 2));
        }

        /// <summary>Pending Starts, Updates, coroutine steps, then OnGUI; then what was destroyed goes.</summary>
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            DestroyPending();
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in Behaviours())
                if (Live(mb) && !mb.m_started)
                {
                    mb.m_started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in Behaviours())
                if (Live(mb) && mb.m_started)
                    Call(mb, "Update");
            foreach (Coroutine coroutine in s_coroutines.ToArray())
                if (coroutine.Alive && coroutine.Ready)
                    coroutine.Step();
            s_coroutines.RemoveAll(c => !c.Alive);
            Controls = new List<Control>();
            foreach (MonoBehaviour mb in Behaviours())
                if (Live(mb))
                {
                    GUI.Reset();
                    Call(mb, "OnGUI");
                }
            s_click = null;
            DestroyPending();
        }

        static void DestroyPending()
        {
            Object[] pending = s_destroying.ToArray();
            s_destroying.Clear();
            foreach (Object o in pending)
                Object.DestroyNow(o);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                RunFrame();
        }

        /// <summary>Destroys every object and forgets resources, coroutines, log and screen.</summary>
        public static void Reset()
        {
            foreach (Object o in s_objects.ToArray())
                if (o is GameObject)
                    Object.DestroyNow(o);
            foreach (Object o in s_objects)
                o.m_destroyed = true;
            s_objects.Clear();
            s_coroutines.Clear();
            s_destroying.Clear();
            s_resources.Clear();
            Log.Clear();
            Controls = new List<Control>();
            s_click = null;
        }

        static MonoBehaviour[] Behaviours()
        {
            return s_objects.FindAll(o => o is MonoBehaviour).ConvertAll(o => (MonoBehaviour)o).ToArray();
        }

        static bool Live(MonoBehaviour mb)
        {
            return mb && mb.gameObject.activeSelf;
        }

        internal static bool Draw(string kind, Rect rect, string text)
        {
            Controls.Add(new Control(kind, text, rect));
            if (kind == "Button" && s_click.HasValue && rect.Contains(s_click.Value))
            {
                s_click = null;
                return true;
            }
            return false;
        }

        /// <summary>Calls an engine message (public, protected or private) if the script has it.</summary>
        internal static void Call(MonoBehaviour mb, string message)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, kFields, null, Type.EmptyTypes, null);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(mb, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }

        /// <summary>As the engine's serializer does: empty arrays and strings, new serializable classes.</summary>
        internal static void InitSerialized(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(kFields))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.GetValue(target) != null)
                        continue;
                    Type type = f.FieldType;
                    if (type.IsArray)
                        f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type == typeof(string))
                        f.SetValue(target, "");
                    else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(type);
                        InitSerialized(value);
                        f.SetValue(target, value);
                    }
                }
        }
    }
}
