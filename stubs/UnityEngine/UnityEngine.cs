// Stand-in for the Unity engine, not Unity itself: a plain replacement so that the game's scripts
// run on .NET. It holds only the members the scripts and the example host use, each doing what
// Unity does with it, and a small runtime (Engine) whose frames the host runs. There is no renderer
// and no physics engine: the host delivers collisions. Rotations keep only their Euler angles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return alive(o); }
        public static bool operator ==(Object a, Object b) { return alive(a) || alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied in this stub, while Unity also accepts a component.
            // Each component is copied with MemberwiseClone, so a field pointing into the original
            // still points there, where Unity remaps it into the copy.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// Destruction here takes effect at once, while Unity waits until the end of the frame; no
        /// OnDisable or OnDestroy is called, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.timers.Add(new Engine.Timed { owner = obj, due = Time.time + t, act = () => Destroy(obj) });
            }
            else if (obj is GameObject)
            {
                ((GameObject)obj).Kill();
            }
            else if (obj is Component && obj)
            {
                ((Component)obj).gameObject.comps.Remove((Component)obj);
                obj.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            g.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public bool activeInHierarchy { get { return activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.name = name;
            c.gameObject = this;
            comps.Add(c);
            if (c is MonoBehaviour && !Engine.loading && activeInHierarchy)
            {
                Engine.Wake((MonoBehaviour)c);
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }

        /// <summary>
        /// Deactivating here calls no OnDisable, unlike Unity; it only stops coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (Engine.loading || destroyed)
            {
                return;
            }
            if (value)
            {
                Engine.Wake(this);
            }
            else
            {
                Engine.Sleep(this);
            }
        }

        // Unity calls each receiver's method of that name on the object's scripts.
        public void SendMessage(string methodName, object value)
        {
            // A message with no receiver is ignored in this stub, while Unity by default logs an
            // error.
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                Engine.Call(mb, methodName, value);
            }
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }

        internal void Kill()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Kill();
            }
            transform.parent = null;
            destroyed = true;
            comps.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject g = new GameObject(parent ? name : name + "(Clone)") { tag = tag, activeSelf = activeSelf };
            g.transform.parent = parent;
            g.transform.localPosition = transform.localPosition;
            g.transform.localRotation = transform.localRotation;
            g.transform.localScale = transform.localScale;
            foreach (Component c in comps.Skip(1))
            {
                g.comps.Add(c.CopyTo(g));
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(g.transform);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CopyTo(GameObject g)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is MonoBehaviour)
            {
                ((MonoBehaviour)c).awoken = ((MonoBehaviour)c).started = false;
            }
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.timers.Add(new Engine.Timed { owner = this, due = Time.time + time, repeat = repeatRate, act = () => Engine.Call(this, methodName) });
        }

        public void StartCoroutine(string methodName)
        {
            IEnumerator routine = Engine.Call(this, methodName) as IEnumerator;
            if (routine != null)
            {
                Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
                Engine.routines.Add(r);
                r.Step();
            }
        }

        public void StopAllCoroutines() { Engine.routines.ForEach(r => r.done |= r.owner == this); }
    }

    /// <summary>
    /// The runtime that Unity is: scene loading through the host's builders, the frame step, Invoke
    /// and coroutine timing, and script calls by name that print a script's exception and go on.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static List<Timed> timers = new List<Timed>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool loading;
        internal static string pending;
        static int frame;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal class Timed
        {
            public Object owner;
            public float due, repeat;
            public Action act;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float due;
            public int frame;
            public bool done;

            public void Step()
            {
                try
                {
                    done = !routine.MoveNext();
                }
                catch (Exception e)
                {
                    Print(e);
                    done = true;
                }
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                due = Time.time + (wait == null ? 0 : wait.seconds);
                frame = Engine.frame;
            }
        }

        /// <summary>
        /// One frame of dt seconds: Start, Update, due Invokes, due coroutines, then a queued scene
        /// load. Invokes and waits count scaled time, so none comes due at timeScale 0.
        /// </summary>
        public static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && Running(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && Running(mb))
                {
                    Call(mb, "Update");
                }
            }
            foreach (Timed t in timers.ToList())
            {
                if (!t.owner)
                {
                    timers.Remove(t);
                }
                else if (Time.timeScale > 0 && t.due <= Time.time)
                {
                    if (t.repeat > 0)
                    {
                        t.due += t.repeat;
                    }
                    else
                    {
                        timers.Remove(t);
                    }
                    t.act();
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.done && r.owner && r.frame < frame && r.due <= Time.time)
                {
                    r.Step();
                }
            }
            routines.RemoveAll(r => r.done || !r.owner);
            keys.Clear();
            if (pending != null)
            {
                Load();
            }
        }

        static List<MonoBehaviour> Live() { return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(m => m.awoken).ToList(); }
        static bool Running(MonoBehaviour mb) { return mb && mb.gameObject.activeInHierarchy; }

        static void Load()
        {
            string name = scenes.Keys.FirstOrDefault(k => scenes.Comparer.Equals(k, pending));
            pending = null;
            if (name == null)
            {
                Debug.LogError("Scene couldn't be loaded: it is not one of " + string.Join(", ", scenes.Keys));
                return;
            }
            foreach (GameObject g in objects.Where(o => !o.transform.parent && !o.kept).ToList())
            {
                g.Kill();
            }
            int first = objects.Count;
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject g in objects.Skip(first).Where(o => !o.transform.parent).ToList())
            {
                Wake(g);
            }
        }

        // Awake (once) and OnEnable for the scripts of an object that is now active in the hierarchy.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
            {
                Wake(mb);
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            Call(mb, "OnEnable");
        }

        // An object that goes inactive ends the coroutines of its scripts and of its children's.
        internal static void Sleep(GameObject g)
        {
            g.GetComponents<MonoBehaviour>().ToList().ForEach(mb => mb.StopAllCoroutines());
            g.transform.children.ForEach(child => Sleep(child.gameObject));
        }

        /// <summary>
        /// Calls a script's method by name, private ones too, as Unity does; an exception it throws
        /// is printed and the game goes on.
        /// </summary>
        public static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            string key = mb.GetType().FullName + "." + name + "/" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            try
            {
                return m == null ? null : m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Print(e.InnerException);
                return null;
            }
        }

        static void Print(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return up; }
            set
            {
                if (up)
                {
                    up.children.Remove(this);
                }
                up = value;
                if (up)
                {
                    up.children.Add(this);
                }
            }
        }

        // Positions add up along the parents; a parent's rotation and scale are not applied.
        public Vector3 position
        {
            get { return up ? up.position + localPosition : localPosition; }
            set { localPosition = up ? value - up.position : value; }
        }

        /// <summary>
        /// Rotation here is the local one, with parent rotations ignored, unlike Unity.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
        public static float timeSinceLevelLoad;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Screen
    {
        public static int sleepTimeout = -2;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        // Unity on Linux keeps a game's data under ~/.config/unity3d/<company>/<product>.
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "CarStunt", "CarStunt");
        public static string loadedLevelName = "";

        // The load happens at the end of the frame.
        public static void LoadLevel(string name) { Engine.pending = name; }
        public static void OpenURL(string url) { Debug.Log("OpenURL \"" + url + "\""); }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Integer preferences; Save keeps them in a file under persistentDataPath, read back on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> all()
        {
            if (prefs == null)
            {
                prefs = new Dictionary<string, int>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int at = line.LastIndexOf('=');
                        prefs[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                    }
                }
            }
            return prefs;
        }

        public static void SetInt(string key, int value) { all()[key] = value; }
        public static int GetInt(string key) { return all().TryGetValue(key, out int value) ? value : 0; }
        public static bool HasKey(string key) { return all().ContainsKey(key); }

        /// <summary>
        /// Values set but not saved here are lost when the process ends, while Unity also writes
        /// them when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, all().Select(p => p.Key + "=" + p.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    // A sound played prints a line naming its clip.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool isPlaying;

        /// <summary>
        /// Play here only sets the flag; nothing is heard or printed.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayClipAtPoint(clip, transform.position, volumeScale); }
        /// <summary>
        /// This stub only prints the clip's name, while Unity creates a temporary object that plays
        /// the clip at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Debug.Log("sound: " + clip.name); }
    }

    public class Camera : Component
    {
    }

    public class Animator : Component
    {
    }

    public class Collider : Component
    {
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class AnimationState
    {
        public float speed = 1, time, length;
    }

    // Holds a state per clip name; Play starts the named clip.
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name))
                {
                    states[name] = new AnimationState();
                }
                return states[name];
            }
        }

        public bool Play(string animation)
        {
            // This gives true even for a clip with no state, while Unity gives false when the clip
            // cannot be played; no time passes on the state.
            playing = animation;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Setting value here neither clamps it to the slider's range nor invokes onValueChanged,
        /// as Unity does.
        /// </summary>
        public float value;
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }
}
