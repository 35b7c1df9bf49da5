// Stand-in for the Unity player loop: keeps the live objects, calls the scripts' messages found by
// reflection, runs coroutines and invokes on a simulated clock, destroys at the end of a frame and
// loads scenes through builders that the host registers. A host (the player, the tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// Seconds a frame takes on the simulated device with nothing to draw, and what each active
        /// renderer adds to it.
        public static float BaseFrameTime = 1f / 60f;
        public static float FrameTimePerRenderer = 0.0001f;

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        static List<MonoBehaviour> deferredAwake;
        static string pendingScene;
        static AsyncOperation pendingOperation;
        static float fixedTimeAccumulator;
        internal static readonly List<WWW> pendingRequests = new List<WWW>();

        public static int FrameCount { get; private set; }

        public static void RegisterScene(string name, Action builder)
        {
            sceneBuilders[name] = builder;
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
        }

        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

        /// Forgets every object, scene and clock reading, as a new start of the player does.
        public static void Reset()
        {
            // Objects are only marked destroyed here, with no OnDisable or OnDestroy sent, which a
            // scene unload in Unity would send.
            foreach (GameObject go in gameObjects.ToArray()) MarkDestroyed(go);
            gameObjects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            sceneBuilders.Clear();
            sceneOrder.Clear();
            pendingRequests.Clear();
            pendingScene = null;
            pendingOperation = null;
            deferredAwake = null;
            fixedTimeAccumulator = 0;
            FrameCount = 0;
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
            Application.loadedLevelName = string.Empty;
            Application.loadedLevel = -1;
            Application.QuitRequested = false;
        }

        public static IEnumerable<GameObject> AllGameObjects() { return gameObjects.Where(g => !g.destroyed).ToArray(); }

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        /// Loads a scene at once: what is not kept is destroyed and the scene's builder runs.
        public static void LoadScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            gameObjects.RemoveAll(g => g.destroyed);
            Application.loadedLevelName = name;
            Application.loadedLevel = sceneOrder.IndexOf(name);
            Time.LevelLoaded();
            deferredAwake = new List<MonoBehaviour>();
            sceneBuilders[name]();
            List<MonoBehaviour> built = deferredAwake;
            deferredAwake = null;
            foreach (MonoBehaviour b in built) Wake(b);
            // Unity sends OnLevelWasLoaded for every load but the first scene's at start-up.
            if (FrameCount > 0)
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed && b.owner.activeInHierarchy)
                        Call(b, "OnLevelWasLoaded", Application.loadedLevel);
        }

        internal static void RequestScene(string name, AsyncOperation operation)
        {
            pendingScene = name;
            pendingOperation = operation;
        }

        /// Runs one frame of the player loop.
        public static void Step()
        {
            // Frame length here is a fixed cost plus a cost for each enabled renderer on an active
            // object, not the real time a frame takes as in Unity; for example, 10 renderers give
            // 1/60 + 0.001 seconds.
            float frame = BaseFrameTime + FrameTimePerRenderer * ActiveRenderers();
            if (pendingRequests.Count > 0) WaitOnNetwork(frame);
            Time.Advance(frame);
            FrameCount++;
            Network.Poll();

            StartNewBehaviours();
            fixedTimeAccumulator += Time.deltaTime;
            while (fixedTimeAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedTimeAccumulator -= Time.fixedDeltaTime;
                foreach (Rigidbody body in Live<Rigidbody>()) body.Integrate(Time.fixedDeltaTime);
                ForEachActive("FixedUpdate");
            }
            ForEachActive("Update");
            RunCoroutines(false);
            ForEachActive("LateUpdate");
            foreach (Camera camera in Live<Camera>()) camera.Track(Time.deltaTime);
            // OnGUI is called once per frame with no separate GUI event passes, where Unity calls
            // it at least twice a frame, for layout and repaint, and again for input events.
            ForEachActive("OnGUI");
            RunCoroutines(true);
            Input.EndFrame();
            ProcessDestroys();
            // Preferences are written out at the end of every frame, where Unity writes them only
            // on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.Save();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                AsyncOperation operation = pendingOperation;
                pendingScene = null;
                pendingOperation = null;
                LoadScene(scene);
                // An asynchronous load completes in the frame that requested it, so isDone turns
                // true after a single Step, with no progress between 0 and 1, where Unity spreads
                // the load over later frames.
                if (operation != null) operation.isDone = true;
            }
        }

        /// Runs frames until the simulated clock has moved on by the given seconds, or the game quits.
        public static void Advance(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end && !Application.QuitRequested) Step();
        }

        static void WaitOnNetwork(float frame)
        {
            pendingRequests.RemoveAll(w => w.isDone);
            // While web requests are open, the frame also blocks the thread for its own length in
            // milliseconds, which Unity's loop does not do.
            if (pendingRequests.Count > 0) System.Threading.Thread.Sleep((int)(frame * 1000));
        }

        static int ActiveRenderers()
        {
            int count = 0;
            foreach (GameObject go in gameObjects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Renderer r && r.enabled) count++;
            return count;
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t && !c.destroyed) yield return t;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.owner.activeInHierarchy; }

        static void StartNewBehaviours()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || !Runs(b)) continue;
                b.started = true;
                Call(b, "Start", null);
            }
        }

        static void ForEachActive(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Runs(b)) Call(b, message, null);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || !b.owner.activeInHierarchy) continue;
                foreach (Coroutine co in b.coroutines.ToArray())
                {
                    if (endOfFrame ? co.WaitsForEndOfFrame : co.Ready()) co.Resume();
                }
            }
        }

        /// Sends a message to every script on a GameObject; false when none has the method.
        internal static bool SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && FindMessage(b.GetType(), methodName, value != null) != null)
                {
                    received = true;
                    Call(b, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            return received;
        }

        /// Finds a message method on a script's class or its bases, private ones too; with an
        /// argument, a one-parameter method is preferred.
        internal static MethodInfo FindMessage(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length == (withArgument ? 1 : 0) ? 0 : 1).ToList();
                if (candidates.Count > 0) { found = candidates[0]; break; }
            }
            messageCache[key] = found;
            return found;
        }

        /// Calls a message on a script; a method returning IEnumerator starts as a coroutine.
        public static void Call(MonoBehaviour b, string methodName, object value)
        {
            MethodInfo m = FindMessage(b.GetType(), methodName, value != null);
            if (m == null) return;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                // A host's typed argument (send PATH MSG ARG) is text: read as the number or enum
                // value the message takes.
                if (value is string text && (p.IsEnum || p.IsPrimitive))
                    value = p.IsEnum ? Enum.Parse(p, text, true) : Convert.ChangeType(text, p, System.Globalization.CultureInfo.InvariantCulture);
                args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
            }
            try
            {
                object result = m.Invoke(b, args);
                if (result is IEnumerator routine && !b.destroyed) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            // As Unity's serializer does, a script's serialized list or array is never null.
            foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(b) == null && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    && (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(b, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            behaviours.Add(b);
            if (!b.owner.activeInHierarchy) return;
            if (deferredAwake != null) deferredAwake.Add(b);
            else Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.owner.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake", null);
            if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (nowActive)
                {
                    if (!b.awoken) { if (deferredAwake != null) deferredAwake.Add(b); else Wake(b); }
                    else if (b.enabled) Call(b, "OnEnable", null);
                }
                else
                {
                    if (b.awoken && b.enabled) Call(b, "OnDisable", null);
                    b.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour behaviour, bool nowEnabled)
        {
            if (!(behaviour is MonoBehaviour b)) return;
            if (!b.awoken) { Wake(b); return; }
            Call(b, nowEnabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var pending in pendingDestroys.ToArray())
            {
                if (pending.Value > Time.time) continue;
                pendingDestroys.Remove(pending);
                if (!pending.Key.destroyed) DestroyNow(pending.Key);
            }
            gameObjects.RemoveAll(g => g.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored silently here; Unity refuses it too, but it
                // logs an error naming the object.
                if (c is Transform) return;
                DestroyComponent(c, c.owner.activeInHierarchy);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b)
            {
                if (active && b.awoken && b.enabled) Call(b, "OnDisable", null);
                if (b.awoken) Call(b, "OnDestroy", null);
                b.coroutines.Clear();
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        /// Sends a message to every active script in the scene, as Unity does for
        /// OnApplicationPause and OnApplicationQuit.
        public static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.owner.activeInHierarchy) Call(b, methodName, value);
        }

        /// Raises what the physics engine would: OnTriggerEnter/Stay/Exit on both objects' scripts.
        /// A collider that is switched off raises nothing (false).
        public static bool RaiseTrigger(GameObject a, GameObject b, string phase = "Enter")
        {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            // Unlike the physics engine, this checks no isTrigger flags or rigidbodies, and an
            // object with no collider still gets the message, with null as the other collider.
            if (Off(ca) || Off(cb)) return false;
            SendMessage(a, "OnTrigger" + phase, cb, SendMessageOptions.DontRequireReceiver);
            SendMessage(b, "OnTrigger" + phase, ca, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// Raises OnCollisionEnter on both objects' scripts, each with the other as the collision's
        /// object and the relative velocity of the bodies their colliders belong to; a collider
        /// that is switched off raises nothing (false).
        public static bool RaiseCollision(GameObject a, GameObject b)
        {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            // No rigidbody or non-trigger collider is required here, unlike a Unity collision, and
            // a side without a rigidbody counts as at rest in the relative velocity.
            if (Off(ca) || Off(cb)) return false;
            Vector3 relativeVelocity = Velocity(ca) - Velocity(cb);
            SendMessage(a, "OnCollisionEnter", new Collision(a, b, relativeVelocity), SendMessageOptions.DontRequireReceiver);
            SendMessage(b, "OnCollisionEnter", new Collision(b, a, relativeVelocity), SendMessageOptions.DontRequireReceiver);
            return true;
        }

        static Collider ColliderOf(GameObject go) { return go.GetComponent<Collider>() ?? go.GetComponentInChildren<Collider>(); }

        static bool Off(Collider c) { return c != null && !c.enabled; }

        static Vector3 Velocity(Collider c)
        {
            Rigidbody body = c != null ? c.attachedRigidbody : null;
            return body != null ? body.velocity : Vector3.zero;
        }

        internal static Type FindType(string className)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(className) ?? asm.GetType("UnityEngine." + className);
                if (t != null) return t;
            }
            throw new ArgumentException("No component class named " + className);
        }
    }
}
