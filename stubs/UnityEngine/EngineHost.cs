// Stand-in for the Unity engine's player loop (the engine is not rebuilt here). The host (the
// example, or a test) loads a scene with BeginLoad/EndLoad, runs frames with Frame and empties the
// scene with Clear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs scripts' messages by reflection. EndLoad and activation wake components. Each Frame
    /// calls Start, Update, due invokes, coroutines, LateUpdate and due destroys in that order, and
    /// Copy duplicates a hierarchy.
    /// </summary>
    public static class EngineHost
    {
        internal static bool loading;
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static List<Tuple<MonoBehaviour, IEnumerator>> routines = new List<Tuple<MonoBehaviour, IEnumerator>>();
        internal static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static GameObject prefabs;

        /// <summary>Objects made until EndLoad get Awake and OnEnable at EndLoad, in creation order.</summary>
        public static void BeginLoad() { loading = true; }

        public static void EndLoad()
        {
            loading = false;
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        Wake(c);
        }

        /// <summary>A new object kept under the inactive prefab holder: never found nor updated.</summary>
        public static GameObject Prefab(string name)
        {
            if (prefabs == null)
            {
                prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
            }
            GameObject g = new GameObject(name);
            g.transform.parent = prefabs.transform;
            return g;
        }

        /// <summary>Finds a message by name on the type or its bases, whatever its access, and calls it.</summary>
        internal static bool Call(Component c, string method)
        {
            string key = c.GetType().FullName + "." + method;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null)
                return false;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
                Call(c, "OnEnable");
        }

        internal static void Activate(GameObject g, bool on)
        {
            if (loading)
                return;
            foreach (Component c in g.components.ToArray())
            {
                if (on)
                    Wake(c);
                else if (c.awoken && c is Behaviour && ((Behaviour)c).enabled)
                    Call(c, "OnDisable");
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, on);
        }

        /// <summary>Copies a hierarchy: scripts' public fields, built-in components' whole state, and
        /// references into the copied hierarchy pointed at their counterparts.</summary>
        internal static Object Copy(Object original)
        {
            GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            bool was = loading;
            loading = true;
            GameObject copy = Clone(root, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component)
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            loading = was;
            if (copy.activeInHierarchy && !loading)
                Activate(copy, true);
            return (Object)map[original];
        }

        static GameObject Clone(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            GameObject c = new GameObject(g.name + (parent == null ? "(Clone)" : ""));
            c.tag = g.tag;
            c.layer = g.layer;
            c.SetActive(g.activeSelf);
            map[g] = c;
            map[g.transform] = c.transform;
            if (parent != null)
                c.transform.parent = parent;
            foreach (Component comp in g.components)
                if (!(comp is Transform))
                {
                    Component nc = (Component)Activator.CreateInstance(comp.GetType(), true);
                    nc.gameObject = c;
                    c.components.Add(nc);
                    map[comp] = nc;
                }
            foreach (Transform child in g.transform.children)
                Clone(child.gameObject, c.transform, map);
            return c;
        }

        /// <summary>
        /// Only the public fields of scripts are copied, so private [SerializeField] fields, which
        /// Unity copies on Instantiate, keep their defaults in the copy. Public fields are copied
        /// even when Unity would not serialize them.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour)
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool builtIn = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || builtIn) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// A value that is neither a mapped Unity object nor an array comes back as it is. A List
        /// or other class instance is therefore shared by the original and the copy, where Unity
        /// gives the copy its own serialized clone.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
                return mapped;
            Array a = value as Array;
            if (a == null)
                return value;
            Array copy = (Array)a.Clone();
            for (int i = 0; i < a.Length; i++)
                copy.SetValue(Remap(a.GetValue(i), map), i);
            return copy;
        }

        static Behaviour[] Live()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && b.awoken).ToArray();
        }

        static void Each(string message)
        {
            foreach (Behaviour b in Live())
                if (b.started && b && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            // No FixedUpdate or physics step runs here, while Unity calls FixedUpdate on its fixed
            // timestep.
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (Behaviour b in Live())
                if (!b.started && b)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Each("Update");
            foreach (var i in invokes.ToArray())
                if (i.Item3 <= Time.time)
                {
                    invokes.Remove(i);
                    if (i.Item1)
                        Call(i.Item1, i.Item2);
                }
            Step(false);
            Each("LateUpdate");
            Step(true);
            foreach (var d in doomed.ToArray())
                if (d.Value <= Time.time)
                {
                    doomed.Remove(d);
                    Kill(d.Key);
                }
            Input.EndFrame();
        }

        static void Step(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (!r.Item1 || !r.Item1.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if ((r.Item2.Current is WaitForEndOfFrame) == endOfFrame && !r.Item2.MoveNext())
                    routines.Remove(r);
            }
        }

        static void Kill(Object o)
        {
            if (!o)
                return;
            GameObject g = o as GameObject;
            if (g == null)
            {
                Component c = (Component)o;
                if (c is Behaviour && ((Behaviour)c).enabled && c.awoken && c.gameObject.activeInHierarchy)
                    Call(c, "OnDisable");
                if (c.awoken)
                    Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (g.activeInHierarchy)
                Activate(g, false);
            Bury(g);
            if (g.transform.parent != null)
                g.transform.parent.children.Remove(g.transform);
        }

        static void Bury(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c.awoken)
                    Call(c, "OnDestroy");
            foreach (Transform child in g.transform.children.ToArray())
                Bury(child.gameObject);
            foreach (Component c in g.components)
                c.destroyed = true;
            g.destroyed = true;
            GameObject.all.Remove(g);
        }

        /// <summary>Destroys every object of the scene, prefabs included, so a level can be built again.</summary>
        public static void Clear()
        {
            foreach (GameObject g in GameObject.all.ToArray())
                if (g.transform.parent == null)
                    Kill(g);
            prefabs = null;
            invokes.Clear();
            routines.Clear();
            doomed.Clear();
            Input.EndFrame();
            Application.levelRequested = null;
        }
    }
}
