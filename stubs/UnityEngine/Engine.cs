// Stand-in for the engine's player loop and scene handling: it keeps the live objects, calls the
// life cycle methods by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable,
// OnDestroy, OnLevelWasLoaded), runs Invoke timers and coroutines, steps the plain physics, and
// loads scenes through the host's scene table. EngineHost is what the host program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Game time of one frame; the host runs frames at this step.
        const float FrameTime = 1f / 30f;

        // Scene names in build order, and the host's builder that creates a named scene's objects.
        public static void SetScenes(string[] names, Action<string> builder)
        {
            Engine.sceneNames = new List<string>(names);
            Engine.sceneBuilder = builder;
        }

        // The first scene gets no OnLevelWasLoaded, as at the engine's start.
        public static void LoadFirstScene(string name)
        {
            Engine.LoadScene(name, false);
        }

        public static void Frame()
        {
            Engine.Frame(FrameTime);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Feeds a raw touch to the next frame.
        public static void Touch(TouchPhase phase, float x, float y, int fingerId)
        {
            Input.Feed(phase, new Vector2(x, y), fingerId);
        }

        public static void Tilt(Vector3 acceleration)
        {
            iPhoneInput.acceleration = acceleration;
        }

        // Finishes the open keyboard with the text typed; false when no keyboard is open.
        public static bool FinishKeyboard(string text)
        {
            return iPhoneKeyboard.Finish(text);
        }

        // Finds a live object by name, inactive ones too.
        public static GameObject FindAny(string name)
        {
            foreach (GameObject go in Engine.GameObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }
    }

    internal static class Engine
    {
        internal static List<string> sceneNames = new List<string>();
        internal static Action<string> sceneBuilder;
        internal static bool loadingAssets;

        static List<GameObject> gameObjects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Component> building;
        static List<Object> toDestroy = new List<Object>();
        static string pendingLevel;
        static float fixedAccumulator;
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static IEnumerable<GameObject> GameObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Component> Components()
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed)
                {
                    yield return c;
                }
            }
        }

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void Register(Component c)
        {
            components.Add(c);
            if (building != null)
            {
                building.Add(c);
            }
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in SafeTypes(asm))
                {
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                    {
                        typeCache[name] = t;
                        return t;
                    }
                }
            }
            throw new ArgumentException("No component type named " + name);
        }

        static Type[] SafeTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        // Finds a method by name on the runtime type, the most derived declaration first, public or
        // not, taking no argument or one.
        internal static MethodInfo FindMethod(Type type, string name, bool oneArgument)
        {
            string key = type.FullName + ":" + name + ":" + oneArgument;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && (count == 0 || (count == 1 && oneArgument)))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        // Calls a method of a script, logging an exception as the engine does instead of stopping.
        internal static bool Call(Component target, string name, object argument, bool withArgument)
        {
            MethodInfo m = FindMethod(target.GetType(), name, true);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                object value = withArgument ? argument : null;
                if (value == null && ps[0].ParameterType.IsValueType)
                {
                    value = Activator.CreateInstance(ps[0].ParameterType);
                }
                args = new object[] { value };
            }
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= Call(c, name, value, true);
                }
            }
            return received;
        }

        static bool Runs(MonoBehaviour b)
        {
            // Only the object's own activeSelf is checked, so a behaviour under an inactive parent
            // still runs here; in Unity it runs only when its object is active in the hierarchy.
            return !b.destroyed && !b.go.isAsset && b.go.activeSelf && b.enabled;
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (building != null || b == null || b.awoken || !b.go.activeSelf || b.destroyed)
            {
                return;
            }
            b.awoken = true;
            Call(b, "Awake", null, false);
            if (Runs(b) && !b.enableSent)
            {
                b.enableSent = true;
                Call(b, "OnEnable", null, false);
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void SetActive(GameObject go, bool state)
        {
            if (go.activeSelf == state)
            {
                return;
            }
            go.activeSelf = state;
            if (go.isAsset)
            {
                return;
            }
            // Only this object's own behaviours get OnEnable or OnDisable and lose their
            // coroutines; in Unity, activating or deactivating a parent also does this for its
            // children's behaviours.
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null)
                {
                    continue;
                }
                if (state)
                {
                    if (!b.awoken)
                    {
                        Wake(b);
                    }
                    else
                    {
                        EnabledChanged(b);
                    }
                }
                else
                {
                    EnabledChanged(b);
                    // Deactivating an object stops its coroutines.
                    b.coroutines.Clear();
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || b.destroyed)
            {
                return;
            }
            bool runs = Runs(b);
            if (runs && !b.enableSent)
            {
                b.enableSent = true;
                Call(b, "OnEnable", null, false);
            }
            else if (!runs && b.enableSent)
            {
                b.enableSent = false;
                Call(b, "OnDisable", null, false);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || obj.pendingDestroy)
            {
                return;
            }
            obj.pendingDestroy = true;
            toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    DestroyNow(c);
                }
                go.transform.SetParentLocal(null);
                go.destroyed = true;
                gameObjects.Remove(go);
                return;
            }
            Component comp = (Component)obj;
            MonoBehaviour b = comp as MonoBehaviour;
            if (b != null)
            {
                if (b.enableSent)
                {
                    b.enableSent = false;
                    Call(b, "OnDisable", null, false);
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null, false);
                }
                b.invokes.Clear();
                b.coroutines.Clear();
            }
            comp.destroyed = true;
            components.Remove(comp);
            if (!(comp is Transform))
            {
                comp.go.components.Remove(comp);
            }
        }

        internal static void LoadLevel(string name)
        {
            pendingLevel = name;
        }

        internal static void LoadScene(string name, bool notify)
        {
            int index = sceneNames.IndexOf(name);
            if (index < 0 || sceneBuilder == null)
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table.");
                return;
            }
            foreach (GameObject go in GameObjects())
            {
                if (go.transform.parent == null && !go.kept)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevelName = name;
            Application.loadedLevel = index;
            Console.WriteLine("Loading level " + name);
            building = new List<Component>();
            try
            {
                sceneBuilder(name);
            }
            finally
            {
                List<Component> created = building;
                building = null;
                foreach (Component c in created)
                {
                    Wake(c);
                }
            }
            foreach (Component c in notify ? Components() : new Component[0])
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.go.activeSelf && b.awoken)
                {
                    Call(b, "OnLevelWasLoaded", index, true);
                }
            }
        }

        internal static void Frame(float frameTime)
        {
            float scaled = frameTime * Time.timeScale;
            Time.deltaTime = scaled;
            Time.time += scaled;
            Time.frameCount++;
            if (WWW.inFlight > 0)
            {
                // The host keeps game time with real time while an answer is awaited.
                Thread.Sleep((int)(frameTime * 1000));
            }

            foreach (Component c in Components())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.started && b.awoken && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }
            }

            fixedAccumulator += scaled;
            // No limit caps how many fixed steps one frame may run, unlike Unity, where
            // Time.maximumDeltaTime bounds them.
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachStarted("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = scaled;
            }

            ForEachStarted("Update");

            foreach (Component c in Components())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null)
                {
                    continue;
                }
                RunInvokes(b);
                RunCoroutines(b);
            }

            ForEachStarted("LateUpdate");

            Input.EndFrame();
            EndOfFrame();
        }

        static void ForEachStarted(string method)
        {
            foreach (Component c in Components())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.started && Runs(b))
                {
                    Call(b, method, null, false);
                }
            }
        }

        static void RunInvokes(MonoBehaviour b)
        {
            // Only the calls due now run; one scheduled while they run waits for the next frame,
            // and one cancelled by a call before it never runs.
            List<KeyValuePair<string, float>> due = b.invokes.FindAll(i => i.Value <= Time.time);
            foreach (KeyValuePair<string, float> invoke in due)
            {
                if (b.destroyed)
                {
                    return;
                }
                if (!b.invokes.Remove(invoke))
                {
                    continue;
                }
                string name = invoke.Key;
                if (!Call(b, name, null, false))
                {
                    Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                }
            }
        }

        static void RunCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine co in b.coroutines.ToArray())
            {
                if (b.destroyed || !b.coroutines.Contains(co))
                {
                    return;
                }
                if (Ready(co))
                {
                    Step(b, co);
                }
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitingFor is WWW)
            {
                return ((WWW)co.waitingFor).isDone;
            }
            if (co.waitingFor is Coroutine)
            {
                return ((Coroutine)co.waitingFor).done;
            }
            return Time.frameCount >= co.resumeFrame && Time.time >= co.resumeAt;
        }

        // Runs a coroutine until its next yield and notes what it waits for.
        internal static void Step(MonoBehaviour owner, Coroutine co)
        {
            co.waitingFor = null;
            co.resumeAt = 0f;
            co.resumeFrame = Time.frameCount + 1;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.stack.Clear();
                }
                if (!more)
                {
                    if (co.stack.Count > 0)
                    {
                        co.stack.Pop();
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                // WaitForEndOfFrame and WaitForFixedUpdate get no timing of their own and resume
                // next frame; in Unity they resume at the end of the same frame and at the next
                // fixed step.
                if (current is WaitForSeconds)
                {
                    co.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                }
                else if (current is WWW || current is Coroutine)
                {
                    co.waitingFor = current;
                }
                // null or anything else resumes on the next frame.
                return;
            }
            co.done = true;
            owner.coroutines.Remove(co);
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level, true);
            }
        }
    }
}
