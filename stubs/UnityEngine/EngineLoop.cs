// Stand-in only, not part of the Unity engine's API: the control of the stand-in engine, used by the start
// (example/) and by the tests in place of the engine's player loop and editor.
//   AddScene(name, builder)        registers a scene builder; build index = order of registration.
//   LoadFirstScene()               loads scene 0 at once.
//   Frame()                        runs one frame of 1/60 simulated second.
//   Run(seconds)                   runs the frames of that many simulated seconds.
//   CreatePrefab(name, build)      builds a GameObject tree outside every scene (never updated nor found,
//                                  kept across scene loads, copied into the active scene by Instantiate)
//                                  and registers it by name; RegisterPrefab/GetPrefab look it up by name,
//                                  as data files name prefabs.
//   Quit()                         sends OnApplicationQuit, as the engine does when the player quits.
//   Reset()                        destroys every object (DontDestroyOnLoad ones and prefabs too) and resets
//                                  Time, Input, Random, physics, the scenes, the loaded resources and the
//                                  PlayerPrefs cache; for tests.
// While a scene builder runs, Awake/OnEnable are held back; when it returns they run for all the scene's
// objects in [DefaultExecutionOrder] order, then creation order, then Start, as at an engine scene load:
// nothing draws or takes input between a load and its Start.
// A frame: Start of new components, FixedUpdate and physics steps, Update, coroutines, Invoke timers,
// LateUpdate, WaitForEndOfFrame, deferred destroys, pending scene load.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal const int c_PrefabScene = -2, c_DontDestroyScene = -1;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<(string m_Name, Action m_Build)> s_Scenes = new List<(string, Action)>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<(Object m_Object, float m_Time)> s_Destroys = new List<(Object, float)>();
        static int s_Seq;
        static bool s_BuildingPrefab;
        static int s_PendingScene = -1;

        class Invocation
        {
            public MonoBehaviour m_Owner;
            public string m_Method;
            public float m_Time;
            public float m_Repeat;
        }

        internal static bool Holding { get; private set; }

        internal static int ActiveScene { get; private set; }

        internal static int CreationScene => s_BuildingPrefab ? c_PrefabScene : ActiveScene;

        internal static int NextSeq() => ++s_Seq;

        internal static int Register(GameObject _Object)
        {
            s_Objects.Add(_Object);
            return NextSeq();
        }

        internal static IEnumerable<GameObject> LiveObjects()
            => s_Objects.Where(o => !o.m_Destroyed && o.m_Scene != c_PrefabScene).ToArray();

        internal static IEnumerable<Object> FindAll(Type _Type, bool _IncludeInactive)
        {
            foreach (GameObject go in LiveObjects())
                if (_IncludeInactive || go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (_Type.IsInstanceOfType(c))
                            yield return c;
        }

        // ---- scenes ----

        public static void AddScene(string _Name, Action _Build) => s_Scenes.Add((_Name, _Build));

        public static void LoadFirstScene() => LoadNow(0);

        internal static Scene SceneAt(int _Index) => new Scene(_Index, _Index >= 0 && _Index < s_Scenes.Count ? s_Scenes[_Index].m_Name : "");

        internal static int SceneCount => s_Scenes.Count == 0 ? 0 : 1;

        internal static void RequestLoad(string _Name)
        {
            int index = s_Scenes.FindIndex(s => s.m_Name == _Name);
            if (index < 0)
                Debug.LogError("Scene '" + _Name + "' couldn't be loaded because it has not been added to the build settings.");
            else
                s_PendingScene = index;
        }

        internal static void RequestLoad(int _Index)
        {
            if (_Index < 0 || _Index >= s_Scenes.Count)
                Debug.LogError("Scene with build index " + _Index + " couldn't be loaded because it has not been added to the build settings.");
            else
                s_PendingScene = _Index;
        }

        static void LoadNow(int _Index)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.m_Scene >= 0 && go.transform.parent == null)
                    DestroyNow(go);
            ActiveScene = _Index;
            int first = s_Seq;
            Holding = true;
            try
            {
                s_Scenes[_Index].m_Build();
            }
            finally
            {
                Holding = false;
            }
            GameObject[] scene = s_Objects.Where(o => o.m_Seq > first && o.m_Scene != c_PrefabScene && !o.m_Destroyed).ToArray();
            foreach (Component c in Sorted(scene.SelectMany(o => o.m_Components)))
            {
                if (c.m_Destroyed || !c.gameObject.activeInHierarchy)
                    continue;
                c.gameObject.m_WasActive = true;
                c.BecameActive();
            }
            StartNew();
        }

        static readonly Dictionary<Type, int> s_Orders = new Dictionary<Type, int>();

        static int Order(Component _Component)
        {
            Type type = _Component.GetType();
            if (!s_Orders.TryGetValue(type, out int order))
                s_Orders[type] = order = type.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() is DefaultExecutionOrder o ? o.order : 0;
            return order;
        }

        static IEnumerable<Component> Sorted(IEnumerable<Component> _Components)
            => _Components.OrderBy(Order).ThenBy(c => c.m_Seq).ToArray();

        // ---- prefabs ----

        public static GameObject CreatePrefab(string _Name, Action<GameObject> _Build)
        {
            bool outer = s_BuildingPrefab;
            s_BuildingPrefab = true;
            var root = new GameObject(_Name);
            try
            {
                _Build?.Invoke(root);
            }
            finally
            {
                s_BuildingPrefab = outer;
            }
            RegisterPrefab(_Name, root);
            return root;
        }

        public static void RegisterPrefab(string _Name, GameObject _Prefab) => s_Prefabs[_Name] = _Prefab;

        public static GameObject GetPrefab(string _Name) => s_Prefabs.TryGetValue(_Name, out GameObject p) ? p : null;

        // ---- frames ----

        public static void Run(float _Seconds)
        {
            int frames = (int)Math.Round(_Seconds / Time.c_FrameTime);
            for (int i = 0; i < frames; i++)
                Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.c_FrameTime;
            Time.s_UnscaledTime += Time.c_FrameTime;
            float dt = Time.c_FrameTime * Time.timeScale;
            double time = Time.s_Time + dt;
            Time.s_Time = time;

            StartNew();
            Component[] live = Live().Where(c => c.m_Started).ToArray();

            // Every fixed step that the frame's scaled time covers runs here with no cap, unlike
            // the engine, where Time.maximumDeltaTime limits how much time, and so how many
            // FixedUpdate steps, one frame can catch up.
            while (Time.fixedDeltaTime > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_Time = Time.s_FixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send(live, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.s_Time = time;
            Time.deltaTime = dt;

            Send(live, "Update");
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.Ready(Coroutine.Wait.Frame))
                    c.Step();
            RunInvokes();
            Send(live, "LateUpdate");
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.Ready(Coroutine.Wait.EndOfFrame))
                    c.Step();

            foreach (var d in s_Destroys.ToArray())
            {
                if (d.m_Time <= Time.time)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.m_Object);
                }
            }
            if (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                LoadNow(index);
            }
            Input.EndFrame();
        }

        // Start for the enabled behaviours that have not started, before their first update.
        static void StartNew()
        {
            foreach (Component c in Live())
                if (!c.m_Started && c.m_EnabledSent && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    c.Send("Start");
                }
        }

        // The enabled behaviours on active objects, in execution order.
        static IEnumerable<Component> Live()
            => Sorted(LiveObjects().SelectMany(o => o.m_Components).Where(c => c.m_EnabledSent && c is MonoBehaviour));

        static void Send(Component[] _Live, string _Message)
        {
            foreach (Component c in _Live)
                if (c.m_EnabledSent && !c.m_Destroyed)
                    c.Send(_Message);
        }

        // Sends OnApplicationQuit to every behaviour, as when the player quits.
        public static void Quit()
        {
            foreach (Component c in Sorted(LiveObjects().SelectMany(o => o.m_Components)))
                c.Send("OnApplicationQuit");
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour _Owner, string _Method, float _Delay, float _Repeat)
            => s_Invokes.Add(new Invocation { m_Owner = _Owner, m_Method = _Method, m_Time = Time.time + _Delay, m_Repeat = _Repeat });

        internal static void CancelInvokes(MonoBehaviour _Owner, string _Method)
            => s_Invokes.RemoveAll(i => i.m_Owner == (object)_Owner && (_Method == null || i.m_Method == _Method));

        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.OrderBy(i => i.m_Time).ToArray())
            {
                while (s_Invokes.Contains(i) && i.m_Time <= Time.time)
                {
                    if (i.m_Repeat > 0f)
                        i.m_Time += i.m_Repeat;
                    else
                        s_Invokes.Remove(i);
                    if (i.m_Owner.m_Destroyed)
                    {
                        s_Invokes.Remove(i);
                        break;
                    }
                    if (Component.FindMethod(i.m_Owner.GetType(), i.m_Method) == null)
                        Debug.LogError("Trying to Invoke method: " + i.m_Owner.GetType().Name + "." + i.m_Method + " couldn't be called.");
                    else
                        i.m_Owner.Send(i.m_Method);
                }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object _Object, float _Delay) => s_Destroys.Add((_Object, Time.time + _Delay));

        internal static void DestroyNow(Object _Object)
        {
            if (_Object == null)
                return;
            if (_Object is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray())
                    DestroyComponent(c);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (_Object is Component component)
            {
                // Destroying a Transform is skipped without a message here, unlike the engine,
                // which logs an error and leaves the component in place; destroy its GameObject
                // instead.
                if (!(component is Transform))
                {
                    DestroyComponent(component);
                    component.gameObject.m_Components.Remove(component);
                }
            }
            else
                _Object.m_Destroyed = true;
        }

        static void DestroyComponent(Component _Component)
        {
            if (_Component.m_EnabledSent)
            {
                _Component.m_EnabledSent = false;
                _Component.Send("OnDisable");
            }
            if (_Component.m_Awoken)
                _Component.Send("OnDestroy");
            _Component.m_Destroyed = true;
            if (_Component is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                CancelInvokes(mb, null);
            }
        }

        // ---- reset ----

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            s_Objects.Clear();
            s_Scenes.Clear();
            s_Prefabs.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingScene = -1;
            ActiveScene = 0;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Physics.Reset();
            Resources.Reset();
            PlayerPrefs.ResetCache();
        }
    }
}
