// Stand-in for the Unity engine, which no registry serves: only the members that src/ calls, and
// PlayerLoop, which plays the engine's part of running frames and loading scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// False for null and for a destroyed object, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        /// <summary>
        /// Destroys at once, taking the children, the components and OnDestroy with it. Unity only
        /// marks the object here and destroys it after the current frame's updates.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj) obj.Release();
        }

        internal virtual void Release() { destroyed = true; }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag. Unity also sends OnEnable or OnDisable to the object's behaviours,
        /// which this stub never does.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal override void Release() {
            base.Release();
            for (int i = transform.childCount - 1; i >= 0; i--) Destroy(transform.GetChild(i).gameObject);
            foreach (var component in components.ToList()) Destroy(component);
            transform.parent = null;
            PlayerLoop.objects.Remove(this);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Release() {
            if (this is MonoBehaviour behaviour && behaviour.awake) PlayerLoop.Send(behaviour, "OnDestroy");
            base.Release();
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component {
        readonly List<Transform> children = new();
        Transform parentTransform;
        /// <summary>
        /// A plain field that moving the parent does not carry along. In Unity, a child's world
        /// position follows its parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public int childCount => children.Count;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.FirstOrDefault(child => child.name == name);
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) { PlayerLoop.StartRoutine(this, routine, null); }
        public void StartCoroutine(string methodName) {
            PlayerLoop.StartRoutine(this, (IEnumerator)PlayerLoop.Message(this, methodName).Invoke(this, null), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopRoutines(r => r.routine == routine); }
        public void StopCoroutine(string methodName) { PlayerLoop.StopRoutines(r => r.owner == this && r.name == methodName); }
        public void Invoke(string methodName, float time) { PlayerLoop.invokes.Add((this, methodName, PlayerLoop.time + time)); }
        public static void print(object message) { Console.WriteLine(message); }
    }

    public record struct Vector3(float x, float y, float z) {
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public record struct Quaternion(float x, float y, float z, float w);

    public class Camera : Behaviour {
        /// <summary>
        /// Takes the first camera on any active object. It does not check the MainCamera tag or
        /// whether the camera is enabled, both of which Unity's Camera.main requires.
        /// </summary>
        public static Camera main => PlayerLoop.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(camera => camera);
    }

    public class AudioSource : Behaviour {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, as there is no clip to end. In Unity it turns false when
        /// the clip finishes or is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class AudioListener : Behaviour {
        public static bool pause;
    }

    public class Animation : Behaviour {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarIKHint { LeftElbow, RightElbow }

    /// <summary>
    /// Keeps the IK positions and weights it is given, so that they can be read back; it animates
    /// nothing.
    /// </summary>
    public class Animator : Behaviour {
        readonly Dictionary<object, Vector3> positions = new();
        readonly Dictionary<object, float> weights = new();

        /// <summary>
        /// Does nothing, while Unity's Animator.Play switches to the named state.
        /// </summary>
        public void Play(string stateName) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { positions[goal] = goalPosition; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { weights[goal] = value; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { positions[hint] = hintPosition; }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { weights[hint] = value; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => positions[goal];
        public float GetIKPositionWeight(AvatarIKGoal goal) => weights[goal];
        public Vector3 GetIKHintPosition(AvatarIKHint hint) => positions[hint];
    }

    /// <summary>
    /// Kept in memory for the process; a missing key reads 0.
    /// </summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, int> values = new();
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) { values[key] = value; }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation {
        internal string sceneName;
        internal int frames;
        public float progress => (float)frames / PlayerLoop.loadFrames;
        public bool isDone => frames == PlayerLoop.loadFrames;
    }

    /// <summary>
    /// The engine's frame loop, not Unity's API: Frame runs one frame, and Open builds a scene
    /// through build, which plays the scene file's part. A load takes loadFrames frames.
    /// </summary>
    public static class PlayerLoop {
        public const float frameTime = 0.125f;
        internal const int loadFrames = 10;
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new();
        static readonly List<Routine> routines = new();
        static AsyncOperation loading;
        internal static double time;
        static int frame;
        /// <summary>The scenes' names by build index.</summary>
        public static string[] scenes;
        public static Action<string> build;
        public static SceneManagement.Scene activeScene;

        internal record Routine(MonoBehaviour owner, IEnumerator routine, string name) {
            public double resumeAt;
            public int resumeFrame;
            public bool done;
        }

        public static void Open(string sceneName) {
            foreach (var g in objects.ToList()) Object.Destroy(g);
            activeScene = new SceneManagement.Scene(sceneName, Array.IndexOf(scenes, sceneName));
            build(sceneName);
        }

        internal static AsyncOperation Load(string sceneName) => loading = new AsyncOperation { sceneName = sceneName };

        public static void Frame() {
            frame++;
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            if (loading != null && ++loading.frames == loadFrames) {
                Open(loading.sceneName);
                loading = null;
            }
            // Awake and Start wait for the next Frame. Unity calls Awake as soon as an object is
            // created or loaded, so here a freshly built scene does nothing until one frame runs.
            foreach (var b in Behaviours().Where(b => !b.awake)) {
                b.awake = true;
                Send(b, "Awake");
            }
            foreach (var b in Behaviours().Where(b => b.enabled && !b.started)) {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Behaviours()) if (b.enabled && b.started) Send(b, "Update");
            foreach (var r in routines.ToList()) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) r.done = true;
                else if (!r.done && frame >= r.resumeFrame && time >= r.resumeAt) Step(r);
            }
            routines.RemoveAll(r => r.done);
            foreach (var call in invokes.Where(call => time >= call.at).ToList()) {
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
            foreach (var b in Behaviours()) if (b.enabled && b.started) Send(b, "LateUpdate");
            foreach (var b in Behaviours()) if (b.GetComponent<Animator>() is { enabled: true }) Send(b, "OnAnimatorIK");
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static MethodInfo Message(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);

        /// <summary>
        /// Calls a message method by name, private or not, on a behaviour that still stands.
        /// </summary>
        internal static void Send(MonoBehaviour b, string method) {
            if (b) Message(b, method)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine, string name) {
            var r = new Routine(owner, routine, name);
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(Func<Routine, bool> match) {
            foreach (var r in routines.Where(match)) r.done = true;
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled seconds.
        /// </summary>
        static void Step(Routine r) {
            if (!r.routine.MoveNext()) r.done = true;
            r.resumeFrame = frame + 1;
            r.resumeAt = time + (r.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public int fontSize = 14;
    }

    public class Slider : Behaviour {
        public float value;
    }
}

namespace UnityEngine.EventSystems {
    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.SceneManagement {
    public record struct Scene(string name, int buildIndex);

    public static class SceneManager {
        public static Scene GetActiveScene() => PlayerLoop.activeScene;
        public static AsyncOperation LoadSceneAsync(string sceneName) => PlayerLoop.Load(sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => PlayerLoop.Load(PlayerLoop.scenes[sceneBuildIndex]);
    }
}
