// Stand-in for the Unity engine, which no registry serves and which is not rebuilt here: only the
// UnityEngine members that the game's scripts and the start call, a plain frame loop (Host) and no
// renderer. Every rotation in this game is about z, so a Quaternion holds just its angle about z.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) => Vector3.MoveTowards(current, target, maxDistanceDelta);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float length = (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return length <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / length);
        }
    }

    public struct Quaternion
    {
        public float angle;
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { angle = z };
        // The rotation whose up axis, (-sin, cos) of its angle, points along upwards.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => Euler(0, 0, Mathf.Atan2(-upwards.x, upwards.y) * 180 / Mathf.PI);

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float turn = ((to.angle - from.angle) % 360 + 540) % 360 - 180;
            return Euler(0, 0, from.angle + System.Math.Clamp(turn, -maxDegreesDelta, maxDegreesDelta));
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            double r = rotation.angle * System.Math.PI / 180, cos = System.Math.Cos(r), sin = System.Math.Sin(r);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
    }

    public static class Random
    {
        internal static System.Random generator = new();
        /// <summary>
        /// Unity's float Range can return maxInclusive itself; NextDouble stays below 1, so this
        /// one never does.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float deltaTime => Host.stepping ? Host.FixedTime : Host.FrameTime;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity reports the real screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum KeyCode { W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Alpha1, Alpha2, Alpha3, Space, X, Minus, Equals, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), released = new();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Jumps straight to -1, 0 or 1 from the keys, like Unity's GetAxisRaw, whereas Unity's
        /// GetAxis eases toward those values over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
        static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1 : 0;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit { public Vector3 point; }

    public static class Physics
    {
        // Each 3D collider is taken as the plane at its object's z: the scene's ground.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var collider in Host.Live.SelectMany(o => o.components.OfType<Collider>()))
            {
                float along = (collider.transform.position.z - ray.origin.z) / ray.direction.z;
                if (along >= 0 && along < nearest) { nearest = along; hitInfo.point = ray.origin + ray.direction * along; }
            }
            return nearest < float.MaxValue;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Does nothing, where Unity draws the line in the editor's scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var clone = Copy(original, copies);
            clone.name += "(Clone)";
            foreach (var copy in copies.Values)
                foreach (var field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (field.GetValue(copy) is Object target && copies.TryGetValue(target, out var own)) field.SetValue(copy, own);
            // Unity gives a clone the original's active state; here every clone is made active, so
            // cloning an inactive prefab yields a live object.
            clone.SetActive(true);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            clone.components.Clear();
            copies[original] = clone;
            foreach (var component in original.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                copies[component] = copy;
            }
            foreach (var child in Host.ChildrenOf(original)) Copy(child, copies);
            return clone;
        }

        /// <summary>
        /// Takes only a GameObject, whereas Unity's Destroy also takes a single component and
        /// removes just that.
        /// </summary>
        public static void Destroy(GameObject obj) => Host.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        internal List<Component> components = new();

        public GameObject(string name) { this.name = name; AddComponent<Transform>(); Host.objects.Add(this); }
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // A child keeps its offset from its parent and turns with it.
    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 localPosition;
        Quaternion localRotation;

        public Transform parent
        {
            get => parentTransform;
            set { Vector3 p = position; Quaternion r = rotation; parentTransform = value; position = p; rotation = r; }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Euler(0, 0, -parent.rotation.angle) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, localRotation.angle + (parent == null ? 0 : parent.rotation.angle));
            set => localRotation = Quaternion.Euler(0, 0, value.angle - (parent == null ? 0 : parent.rotation.angle));
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        /// <summary>
        /// Writes straight to the console, where Unity's print goes through Debug.Log.
        /// </summary>
        public static void print(object message) => System.Console.WriteLine(message);
        public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public static Camera main => Host.Live.FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent<Camera>();

        // Orthographic, looking along +z: the view is 2 × orthographicSize high.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (pos.x - Screen.width / 2f) * unit, c.y + (pos.y - Screen.height / 2f) * unit, c.z), Vector3.forward);
        }
    }

    public class SpriteRenderer : Component { public Sprite sprite; }

    // A blank placeholder that has only its name: there is no art.
    public class Sprite : Object { }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;
        /// <summary>
        /// Moves the body at once, where Unity's MovePosition moves it during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 target) => transform.position = new Vector3(target.x, target.y, transform.position.z);
    }

    public class Collider : Component { }
    public class Collider2D : Component { public bool isTrigger; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class Collision2D { public GameObject gameObject { get; internal set; } }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The engine's own side: the frame loop, and the input that the start and the tests feed it.
    public static class Host
    {
        // Physics steps every FixedTime. A frame may be set shorter or longer: it then runs zero or several steps.
        public const float FixedTime = 0.02f;
        public static float FrameTime = FixedTime;
        internal static bool stepping;
        internal static List<GameObject> objects = new(), doomed = new();
        static List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();
        static Dictionary<(System.Type, string), MethodInfo> methods = new();
        static double clock, physics;

        public static float time => (float)clock;
        public static List<GameObject> Live => objects.Where(o => o.activeInHierarchy).ToList();
        public static void Hold(params KeyCode[] keys) => Input.held.UnionWith(keys);
        public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        public static void Release(params KeyCode[] keys)
        {
            Input.held.ExceptWith(keys);
            Input.released.UnionWith(keys);
        }

        public static void Clear()
        {
            objects.Clear(); doomed.Clear(); routines.Clear(); touching.Clear();
            Input.held.Clear(); Input.released.Clear();
            clock = physics = 0;
            FrameTime = FixedTime;
            Random.generator = new System.Random(0);
        }

        public static void Run(float seconds)
        {
            for (int n = Frames(seconds); n > 0; n--) Frame();
        }

        static int Frames(float seconds) => (int)System.Math.Round(seconds / FrameTime);

        internal static List<GameObject> ChildrenOf(GameObject parent) => objects.Where(o => o.transform.parent == parent.transform).ToList();

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, clock + (routine.Current is WaitForSeconds wait ? wait.seconds : FrameTime)));
        }

        static void Frame()
        {
            var live = Live;
            var scripts = live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            clock += FrameTime;
            // Only Start, FixedUpdate, Update and the contact messages are ever sent; Unity's
            // Awake, OnEnable and LateUpdate are not called.
            foreach (var script in scripts.Where(s => !s.started)) { script.started = true; Send(script, "Start"); }
            for (; physics + FixedTime <= clock + 1e-6; physics += FixedTime)
            {
                stepping = true;
                foreach (var script in scripts) Send(script, "FixedUpdate");
                Contacts(live);
                stepping = false;
            }
            foreach (var script in scripts) Send(script, "Update");
            // A routine whose owner is inactive waits here and carries on once the owner is live
            // again, whereas Unity stops the coroutines of a deactivated object.
            foreach (var due in routines.Where(r => r.due <= clock + 1e-6 && live.Contains(r.owner.gameObject)).ToList())
            {
                routines.Remove(due);
                Resume(due.owner, due.routine);
            }
            foreach (var gone in doomed) Remove(gone);
            doomed.Clear();
            Input.released.Clear();
        }

        static void Remove(GameObject gone)
        {
            objects.Remove(gone);
            foreach (var child in ChildrenOf(gone)) Remove(child);
        }

        // Two circles touch while their centres are closer in x and y than the sum of their radii.
        static void Contacts(List<GameObject> live)
        {
            // Unlike in Unity, contacts need no Rigidbody2D, solid circles are not pushed apart,
            // and solid pairs get only OnCollisionStay2D, with no enter or exit message.
            var colliders = live.SelectMany(o => o.components.OfType<CircleCollider2D>()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    if (a.gameObject == b.gameObject || d.x * d.x + d.y * d.y >= reach * reach) continue;
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!touching.Contains((a, b))) Both("OnTriggerEnter2D", a, b);
                        Both("OnTriggerStay2D", a, b);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            foreach (var (a, b) in touching.Where(p => (p.Item1.isTrigger || p.Item2.isTrigger) && !now.Contains(p)))
                Both("OnTriggerExit2D", a, b);
            touching = now;
        }

        static void Both(string message, Collider2D a, Collider2D b)
        {
            Send(a.gameObject, message, b);
            Send(b.gameObject, message, a);
        }

        static void Send(GameObject target, string message, object argument)
        {
            if (objects.Contains(target))
                foreach (var script in target.components.OfType<MonoBehaviour>()) Send(script, message, argument);
        }

        // Messages are called by name on the scripts that have them, public or private.
        static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, method.GetParameters().Length == 0 ? null : arguments);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public float fillAmount = 1; }
}
