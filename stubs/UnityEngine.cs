// Stand-in for the Unity engine, which cannot be had here: only the members that src/ calls,
// each doing its plain work; what a person would see or hear is printed by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindAnyObjectByType<T>() where T : Object { return Host.Live<T>().FirstOrDefault(); }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        public string tag;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (_active != value && !Host.Building)
            {
                Host.Log(name + (value ? " shown" : " hidden"));
            }
            _active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return _components.OfType<T>().ToArray(); }

        public T GetComponentInParent<T>() where T : class
        {
            return GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    public class Transform : Component
    {
        private Transform _parent;
        private Vector2 _localPosition;
        private float _angle;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector2 kept = position;
                _parent = value;
                position = kept;
            }
        }

        public Vector2 position
        {
            // Position is only the parent's position plus a local offset: unlike Unity, the
            // parent's rotation and scale are ignored.
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector2 right { get { return new Vector2(MathF.Cos(_angle * MathF.PI / 180), MathF.Sin(_angle * MathF.PI / 180)); } }

        /// <summary>
        /// Only z is applied; Unity also rotates about x and y.
        /// </summary>
        public void Rotate(float x, float y, float z) { _angle += z; }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Host.Resume(routine); }
    }

    public class Rigidbody2D : Component
    {
        private Vector2? _destination;

        public Vector2 linearVelocity;

        public void MovePosition(Vector2 position) { _destination = position; }

        internal void Step()
        {
            // There is no gravity: a Unity Rigidbody2D with its default gravity scale of 1 would
            // also fall.
            transform.position = _destination ?? transform.position + linearVelocity * Time.deltaTime;
            _destination = null;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size;

        internal bool Live { get { return enabled && gameObject.activeInHierarchy; } }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 distance = transform.position - other.transform.position;
            // Every collider is an axis-aligned box of size centred on its transform, ignoring
            // rotation, unlike Unity's BoxCollider2D, which turns with its object. Boxes that only
            // touch at an edge do not overlap.
            return MathF.Abs(distance.x) < (size.x + other.size.x) / 2 && MathF.Abs(distance.y) < (size.y + other.size.y) / 2;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() { Host.Log(gameObject.name + " plays " + clip.name); }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Host.Log(gameObject.name + " plays"); }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed, unlike Unity's, which changes from frame to frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) { return _random.Next(minInclusive, maxExclusive); }
    }

    public enum KeyCode
    {
        W, S, UpArrow, DownArrow, F, B, R, Q
    }

    public static class Input
    {
        public static float GetAxis(string axisName)
        {
            if (axisName != "Vertical")
            {
                throw new ArgumentException("Input Axis " + axisName + " is not setup");
            }
            // The value jumps straight to −1, 0 or 1, whereas Unity's default keyboard axes ramp
            // toward it; W with S gives 0.
            return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
        }

        public static bool GetKeyDown(KeyCode key) { return GetKey(key) && !Host.LastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !GetKey(key) && Host.LastKeys.Contains(key); }

        private static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.Quitting = true;
            Host.Log("quit");
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.Load(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.SceneIndex }; }
    }
}
