// A stand-in for the Unity engine, which can't be had here: the frame step and the scene loading
// that the host part drives, and the engine services that the game's scripts call.
namespace UnityEngine
{
    // Unity's player does this part: it holds the live scene and steps its frames.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new();
        public static readonly List<GameObject> objects = new();
        public static string scene;
        internal static readonly List<(MonoBehaviour target, string method, float due, int step)> invokes = new();
        internal static readonly List<(GameObject target, float due)> destroys = new();
        internal static string loading;
        internal static int step;

        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            scene = loading = null;
            step = 0;
            Time.time = 0;
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            step++;
            var scripts = Live<MonoBehaviour>();
            foreach (var script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                script.Send("Awake");
            }
            foreach (var script in scripts.Where(s => !s.started && s.enabled))
            {
                script.started = true;
                script.Send("Start");
            }
            var colliders = Live<Collider>();
            // OnTriggerStay goes only to scripts on the trigger's own object and needs no
            // Rigidbody, unlike Unity, where both objects get it and one of them needs a
            // Rigidbody.
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders.Where(c => c != trigger && c.Overlaps(trigger)))
                    foreach (var script in trigger.gameObject.components.OfType<MonoBehaviour>())
                        script.Send("OnTriggerStay", other);
            foreach (var script in scripts.Where(s => s.started && s.enabled && s.gameObject.activeSelf))
                script.Send("Update");
            foreach (var call in invokes.Where(i => i.step < step && i.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                call.target.Send(call.method);
            }
            foreach (var gone in destroys.Where(d => d.due <= Time.time).ToList())
                Remove(gone.target);
            if (loading != null)
            {
                foreach (var gone in objects.Where(o => !o.kept).ToList())
                    Remove(gone);
                scene = loading;
                loading = null;
                scenes[scene]();
            }
        }

        // A removed object takes its pending invokes with it.
        static void Remove(GameObject gone)
        {
            objects.Remove(gone);
            invokes.RemoveAll(i => i.target.gameObject == gone);
            destroys.RemoveAll(d => d.target == gone);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Writable fields set by Engine.Step, unlike Unity, where these are read-only properties.
        /// </summary>
        public static float deltaTime, time;
    }

    // The host part sets what the player presses.
    public static class Input
    {
        public static bool mouseButton0;
        public static int touchCount;
        public static Vector3 mousePosition;

        /// <summary>
        /// Any button other than 0 always reads false in this stub, unlike Unity, which reports the
        /// right and middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseButton0;
    }

    public static class Application
    {
        // The scene changes at the end of the step.
        public static void LoadLevel(string name) => Engine.loading = name;
    }

    // Kept as key=value lines in a small file, ~/.playerprefs unless PLAYERPREFS names another.
    public static class PlayerPrefs
    {
        public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

        static Dictionary<string, int> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Read().GetValueOrDefault(key, defaultValue);

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Random
    {
        static System.Random random = new();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int min, int max) => random.Next(min, max);
    }
}
