// Unity motoru için sade bir yedek (stand-in): gerçek motor değildir. src/ ve örneğin çağırdığı üyeler,
// onların çağrılarına göre yazıldı; sahneleri, kareleri, girişi ve PlayerPrefs'i bu makinede çalıştırmaya yeter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Motorun iç durumu: sahnedeki nesneler, eş yordamlar, kayıtlı sahneler ve kare sayacı
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static AsyncOperation pendingLoad;
        internal static string activeScene = "";
        internal static bool building;
        internal static int frame;
        internal static double time;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Unity gibi iletiyi adıyla, özel metotlar dahil yansımayla bulup gönderir
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = method;
            }
            try
            {
                // Calling an iterator method runs none of its body, so a Start returning
                // IEnumerator does nothing here, unlike Unity, which runs it as a coroutine.
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Etkinlik değişince Awake, OnEnable ve OnDisable iletilerini gönderir
        internal static void Sync(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.gameObject;
            if (building || go.destroyed) return;
            if (go.activeInHierarchy && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            bool live = go.activeInHierarchy && behaviour.enabled && !go.destroyed;
            if (live != behaviour.live)
            {
                behaviour.live = live;
                Send(behaviour, live ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy) behaviour.StopAllCoroutines();
        }

        internal static void Sync(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray()) Sync(behaviour);
            foreach (Transform child in go.transform) Sync(child.gameObject);
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        // Bir kare: bekleyen sahne yüklemesi, Start, Update, sonra eş yordamlar ve gecikmeli çağrılar
        internal static void RunFrame(float seconds)
        {
            frame++;
            if (pendingLoad != null && pendingLoad.allowSceneActivation) Load();
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.live && behaviour.started) Send(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.Due) coroutine.Step();
            }
            Input.EndFrame();
        }

        static void Load()
        {
            AsyncOperation operation = pendingLoad;
            pendingLoad = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept) Object.Destroy(go);
            }
            building = true;
            try
            {
                scenes[operation.sceneName]();
            }
            finally
            {
                building = false;
            }
            activeScene = operation.sceneName;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) Sync(go);
            }
            operation.progress = 1f;
            operation.isDone = true;
            SceneManager.RaiseSceneLoaded(activeScene);
        }
    }

    // Ev sahibinin (örnek programın) motora açılan tek kapısı
    public static class Host
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        public static void RunFrame(float seconds) => Engine.RunFrame(seconds);

        // Tuş yalnızca bir sonraki kare boyunca basılı kalır
        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
            Input.once.Add(key);
        }

        public static void Hold(KeyCode key)
        {
            if (Input.held.Add(key)) Input.down.Add(key);
        }

        public static void Release(KeyCode key) => Input.held.Remove(key);

        public static void MoveMouse(float dx, float dy) => Input.mouse = new Vector2(dx, dy);
    }

#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        // Yok edilmiş bir nesne Unity'deki gibi null'a eşit sayılır
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            // Destruction here is immediate and acts only on GameObjects, so destroying a
            // component does nothing; Unity also removes components and defers every destruction
            // to the end of the current frame.
            if (!(obj is GameObject go) || go.destroyed) return;
            foreach (Transform child in go.transform) Destroy(child.gameObject);
            go.destroyed = true;
            Engine.objects.Remove(go);
            if (go.transform.parent is Transform parent) parent.children.Remove(go.transform);
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
            {
                if (behaviour.live)
                {
                    behaviour.live = false;
                    Engine.Send(behaviour, "OnDisable");
                }
                if (behaviour.awoken) Engine.Send(behaviour, "OnDestroy");
                foreach (Coroutine coroutine in Engine.coroutines.Where(c => ReferenceEquals(c.owner, behaviour)).ToArray())
                    coroutine.Stop();
            }
            foreach (Component component in go.components) component.destroyed = true;
        }

        // Sahne değişince kökteki nesnesiyle birlikte korunur
        public static void DontDestroyOnLoad(Object target)
        {
            // Here the whole root of any object is kept, while Unity applies DontDestroyOnLoad
            // only to root objects and their components and warns otherwise.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            Transform root = go.transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => All<T>(false).FirstOrDefault();

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => All<T>(includeInactive).ToArray();

        static IEnumerable<T> All<T>(bool includeInactive)
        {
            return Engine.objects.ToArray()
                .Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components.Cast<Object>().Prepend(go))
                .OfType<T>();
        }
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        /// <summary>
        /// Any string is accepted here, and FindGameObjectsWithTag gives an empty array for an
        /// unknown tag; in Unity both the tag setter and that search throw for a tag not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null) AddComponent(required.type);
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // The name is copied once, so renaming the object later leaves the component's name
            // behind; in Unity a component's name is always its object's name.
            component.name = name;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.Sync(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field in this stub: changing it sends no OnEnable or OnDisable and
        /// does not stop Update until the object's activity changes, unlike Unity's property, which
        /// acts at once.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.invokeName == null).ToArray())
                coroutine.Stop();
        }

        // Gecikmeli çağrı, ölçekli zamanla; nesne kapansa da sürer
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeAfter(methodName, time)).invokeName = methodName;
        }

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName);
        }

        public void CancelInvoke(string methodName)
        {
            foreach (Coroutine coroutine in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.invokeName == methodName).ToArray())
                coroutine.Stop();
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string invokeName;
        int frame;
        double wakeTime;
        bool done;

        // null bir sonraki karede, WaitForSeconds o kadar ölçekli zaman sonra sürer
        internal bool Due => Engine.frame > frame && Engine.time + 1e-6 >= wakeTime;

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (done) return;
            if (!more)
            {
                Stop();
                return;
            }
            frame = Engine.frame;
            // Any yielded value other than WaitForSeconds, such as a nested coroutine or an
            // AsyncOperation, resumes on the next frame here; Unity waits for such values to
            // finish.
            wakeTime = routine.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string sceneName;

        public bool allowSceneActivation = true;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

        /// <summary>
        /// Scale is not modelled, so world positions combine only the parent's position and
        /// rotation.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + parent.rotation * localPosition;

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        /// <summary>
        /// The local position is kept, so the world position changes with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            Engine.Sync(gameObject);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here the camera's enabled flag is not checked, while Unity's Camera.main takes only
        /// enabled cameras.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>(false).FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    // y = 0'da geçilemeyen düz bir zemin üstünde hareket eder
    public class CharacterController : Component
    {
        public float height = 2f;
        public Vector3 center;

        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 position = transform.localPosition + motion;
            float bottom = position.y + center.y - height / 2f;
            isGrounded = bottom <= 0.0001f;
            if (bottom < 0f) position.y -= bottom;
            transform.localPosition = position;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    // Ses aygıtının yerine: çalınan her sesi bir satır olarak yazar
    public class AudioSource : Behaviour
    {
        public bool playOnAwake = true;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!gameObject.activeInHierarchy || AudioListener.volume <= 0f) return;
            Console.WriteLine(FormattableString.Invariant($"sound {clip.name} volume {volumeScale * AudioListener.volume}"));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static event Action quitting;

        // Unity gibi çıkarken tercihleri de diske yazar
        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public static class QualitySettings
    {
        static int level = 1;

        public static int vSyncCount = 1;

        public static void SetQualityLevel(int index) => level = index;

        public static int GetQualityLevel() => level;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float time => (float)Engine.time;
    }

    /// <summary>
    /// Only these key codes exist here, so names that Unity defines, such as Return or UpArrow,
    /// fail to parse.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift = 304,
        LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> once = new HashSet<KeyCode>();
        internal static Vector2 mouse;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Only Jump is defined, bound to Space; other button names give false here, where Unity
        /// throws for a button that is not set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                // Only W, A, S and D drive these axes here; Unity's default input setup also uses
                // the arrow keys.
                case "Horizontal": return (GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.S) ? 1f : 0f);
                default: return 0f;
            }
        }

        /// <summary>
        /// GetAxis here knows only the mouse axes, as this frame's delta, and gives 0 for
        /// Horizontal and Vertical, which Unity smooths from the keys.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return mouse.x;
                case "Mouse Y": return mouse.y;
                default: return 0f;
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
            held.ExceptWith(once);
            once.Clear();
            mouse = new Vector2(0f, 0f);
        }
    }

    // Tercihler bir JSON dosyasında tutulur: yolu PLAYERPREFS_FILE, yoksa kullanıcının ayar klasörü
    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static Store store;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "bilim-laboratuvari", "playerprefs.json")
                    : path;
            }
        }

        static Store Data => store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float value) ? value : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Data.ints[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            Data.floats[key] = value;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Data.strings[key] = value;
        }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? this * (1f / length) : zero;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        // Kritik sönümlü yay: hedefe aşmadan yaklaşır
        public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime)
        {
            float deltaTime = Time.deltaTime;
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector2 change = current - target;
            Vector2 temp = (currentVelocity + change * omega) * deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * exp;
            Vector2 output = target + (change + temp) * exp;
            if ((target.x - current.x) * (output.x - target.x) + (target.y - current.y) * (output.y - target.y) > 0f)
            {
                output = target;
                currentVelocity = zero;
            }
            return output;
        }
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

        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public static Vector3 down => new Vector3(0f, -1f, 0f);

        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 right => new Vector3(1f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // Unity sırası: önce z, sonra x, en son y ekseni çevresinde döndürür
        public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            // v' = v + w·t + u×t, t = 2·(u×v)
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float Sqrt(float f) => (float)Math.Sqrt(f);

        public static float Abs(float f) => Math.Abs(f);

        public static float Sin(float f) => (float)Math.Sin(f);

        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (Action call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
