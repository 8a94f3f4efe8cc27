// Stand-in for Unity's player loop: loads scenes and wires their fields, runs the life cycle, frames,
// coroutines and Invoke in game time, takes the player's input and keeps the log of what a person sees and hears.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record LogEntry(double Time, string Text);

    public static class Engine
    {
        public const int FramesPerSecond = 60;
        const double Early = 1e-6;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        public static readonly List<LogEntry> Log = new List<LogEntry>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly List<Component> Components = new List<Component>();
        public static int ActiveScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static double Now => _frame / (double)FramesPerSecond;

        static int _frame;
        static int _build;
        static bool _building;
        static string _pendingScene;
        static readonly List<(Component Owner, IEnumerator Routine, double Due)> _routines = new List<(Component, IEnumerator, double)>();
        static readonly List<(Component Owner, string Method, double Due, float Rate)> _invokes = new List<(Component, string, double, float)>();
        static readonly List<(Component Owner, string Field)> _leftEmpty = new List<(Component, string)>();
        static readonly Dictionary<(Type, string), Object> _assets = new Dictionary<(Type, string), Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly RenderTexture _source = new RenderTexture(), _destination = new RenderTexture();

        public static void Begin(string scene)
        {
            Objects.Clear();
            Components.Clear();
            Log.Clear();
            _routines.Clear();
            _invokes.Clear();
            _assets.Clear();
            Input.Clear();
            _frame = 0;
            _pendingScene = null;
            QuitRequested = false;
            Load(scene);
        }

        static void Load(string scene)
        {
            // Dropped objects' scripts get no OnDisable or OnDestroy here, unlike Unity, which
            // sends both when a scene change destroys them.
            foreach (var dropped in Objects.Where(o => !o.persistent).ToList())
            {
                Objects.Remove(dropped);
                Components.RemoveAll(c => c.gameObject == dropped);
                _routines.RemoveAll(r => r.Owner.gameObject == dropped);
                _invokes.RemoveAll(i => i.Owner.gameObject == dropped);
            }
            ActiveScene = Scenes.FindIndex(s => s.Name == scene);
            _build++;
            _building = true;
            int first = Components.Count;
            _leftEmpty.Clear();
            Scenes[ActiveScene].Build();
            Wire(Components.Skip(first).ToList());
            _building = false;
            Write("scene " + scene);
            foreach (var behaviour in Components.Skip(first).OfType<Behaviour>().ToList())
            {
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy) Enable(behaviour);
            }
        }

        public static GameObject SceneObject(string name)
        {
            var found = Objects.Find(o => o.scene == _build && o.name == name);
            if (found != null) return found;
            var made = new GameObject(name);
            made.AddComponent<SpriteRenderer>();
            return made;
        }

        public static void LeaveEmpty(Component owner, string field) => _leftEmpty.Add((owner, field));

        public static void Frame()
        {
            _frame++;
            foreach (var behaviour in Running().Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Running().Where(b => b.started))
            {
                if (behaviour.gameObject.activeInHierarchy) Send(behaviour, "Update");
            }
            foreach (var invoke in _invokes.Where(i => Reached(i.Due)).ToList())
            {
                _invokes.Remove(invoke);
                if (invoke.Rate > 0) _invokes.Add((invoke.Owner, invoke.Method, invoke.Due + invoke.Rate, invoke.Rate));
                Send(invoke.Owner, invoke.Method);
            }
            foreach (var routine in _routines.Where(r => Reached(r.Due)).ToList())
            {
                _routines.Remove(routine);
                Step(routine.Owner, routine.Routine);
            }
            if (Camera.main != null)
            {
                foreach (var component in Camera.main.gameObject.components.ToList()) Send(component, "OnRenderImage", _source, _destination);
            }
            Input.EndFrame();
            if (_pendingScene != null)
            {
                var scene = _pendingScene;
                _pendingScene = null;
                Load(scene);
            }
        }

        public static void Run(double seconds)
        {
            for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0 && !QuitRequested; i--) Frame();
        }

        public static void Press(KeyCode key) => Input.Press(key);

        public static void Release(KeyCode key) => Input.Release(key);

        public static void Click() => Input.Click();

        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        internal static bool Reached(double due) => Now >= due - Early;

        internal static void Write(string text) => Log.Add(new LogEntry(Now, text));

        internal static void Add(GameObject made)
        {
            made.scene = _build;
            Objects.Add(made);
        }

        internal static void RequestLoad(string scene) => _pendingScene = scene;

        internal static void Activated(GameObject changed)
        {
            if (_building) return;
            var sprite = changed.GetComponent<SpriteRenderer>()?.sprite;
            Write((changed.activeSelf ? "show " : "hide ") + changed.name + (changed.activeSelf && sprite != null ? " (" + sprite.name + ")" : ""));
            // Hiding sends no OnDisable in this stub, unlike Unity, which calls it on each
            // behaviour that the deactivation disables.
            if (!changed.activeSelf) return;
            foreach (var behaviour in Components.OfType<Behaviour>().Where(b => b.gameObject.activeInHierarchy && Within(b.gameObject, changed)).ToList())
            {
                Enable(behaviour);
            }
        }

        internal static void StartCoroutine(Component owner, IEnumerator routine) => Step(owner, routine);

        internal static void Invoke(Component owner, string method, float time, float rate) => _invokes.Add((owner, method, Now + time, rate));

        internal static void Send(Component target, string message, params object[] arguments)
        {
            var key = (target.GetType(), message);
            if (!_methods.TryGetValue(key, out var method)) _methods[key] = method = target.GetType().GetMethod(message, AnyInstance);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        static List<Behaviour> Running() => Components.OfType<Behaviour>().Where(b => b.gameObject.activeInHierarchy).ToList();

        static bool Within(GameObject inner, GameObject outer) =>
            inner == outer || (inner.transform.parent != null && Within(inner.transform.parent.gameObject, outer));

        static void Enable(Behaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            Send(behaviour, "OnEnable");
        }

        static void Step(Component owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            // Any yield except WaitForSeconds, null included, resumes next frame; a yielded
            // IEnumerator is not run as a nested coroutine, as Unity would run it.
            double wait = routine.Current is WaitForSeconds w ? w.seconds : 0.5 / FramesPerSecond;
            _routines.Add((owner, routine, Now + wait));
        }

        static void Wire(List<Component> made)
        {
            foreach (var script in made.Where(c => IsScript(c.GetType())))
            {
                foreach (var field in script.GetType().GetFields(AnyInstance))
                {
                    // A public or SerializeField object reference still null after the build is
                    // filled by field name: a script with the first such script built, a
                    // GameObject or component with the scene object of that name, any other type
                    // with one blank asset per type and name; Unity leaves unassigned references
                    // null.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && typeof(Object).IsAssignableFrom(field.FieldType)
                        && field.GetValue(script) == null && !_leftEmpty.Contains((script, field.Name)))
                    {
                        field.SetValue(script, Resolve(field.FieldType, field.Name, made));
                    }
                }
            }
        }

        static bool IsScript(Type type) => typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Engine).Assembly;

        static Object Resolve(Type type, string name, List<Component> made)
        {
            if (IsScript(type)) return made.FirstOrDefault(type.IsInstanceOfType);
            if (type == typeof(GameObject)) return SceneObject(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var holder = SceneObject(name);
                return holder.GetComponent(type) ?? holder.AddComponent(type);
            }
            if (!_assets.TryGetValue((type, name), out var asset))
            {
                _assets[(type, name)] = asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
            }
            return asset;
        }
    }
}
