// Stand-in for the Unity engine's player loop: scenes registered by build index, frames of a fixed
// Time.deltaTime, a box-trigger physics step, coroutines, and a line printed for what is seen or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> LastKeys = new HashSet<KeyCode>();
        internal static bool Building;
        internal static int SceneIndex;

        private static readonly Dictionary<IEnumerator, long> _coroutines = new Dictionary<IEnumerator, long>();
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();
        private static long _frame;

        public static bool Quitting { get; internal set; }

        internal static void Log(string text) { Console.WriteLine($"{_frame * Time.deltaTime:0.00} {text}"); }

        internal static List<T> Live<T>() { return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList(); }

        internal static void Load(int index)
        {
            Objects.Clear();
            _coroutines.Clear();
            _touching.Clear();
            SceneIndex = index;
            Building = true;
            Scenes[index]();
            Building = false;
            Log("scene " + index + " loaded");
            IEnumerable<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled))
            {
                Call(behaviour, "Start");
            }
        }

        public static void Frame(params KeyCode[] keys)
        {
            _frame++;
            LastKeys = Keys;
            Keys = new HashSet<KeyCode>(keys);
            // Unlike Unity, which runs FixedUpdate on its own timestep zero or more times per
            // frame, this runs it exactly once per frame, then moves the bodies, then checks
            // triggers.
            Message("FixedUpdate");
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                body.Step();
            }
            Collide();
            Message("Update");
            foreach (IEnumerator routine in _coroutines.Where(c => c.Value <= _frame).Select(c => c.Key).ToList())
            {
                Resume(routine);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // Each yield must be a WaitForSeconds; a yield return null, which Unity resumes on
                // the next frame, throws InvalidCastException here.
                _coroutines[routine] = _frame + (long)Math.Ceiling(((WaitForSeconds)routine.Current).Seconds / Time.deltaTime - 0.001);
            }
            else
            {
                _coroutines.Remove(routine);
            }
        }

        private static void Message(string method)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.enabled))
            {
                Call(behaviour, method);
            }
        }

        private static void Collide()
        {
            List<Collider2D> colliders = Live<Collider2D>();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    (Collider2D a, Collider2D b) pair = (colliders[i], colliders[j]);
                    if (!pair.a.Live || !pair.b.Live)
                    {
                        continue;
                    }
                    if (pair.a.Overlaps(pair.b))
                    {
                        touching.Add(pair);
                        Touch(pair.a, pair.b, _touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                    }
                    else if (_touching.Contains(pair))
                    {
                        Touch(pair.a, pair.b, "OnTriggerExit2D");
                    }
                }
            }
            _touching = touching;
        }

        private static void Touch(Collider2D a, Collider2D b, string method)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                foreach (MonoBehaviour behaviour in self.gameObject.GetComponents<MonoBehaviour>())
                {
                    if (a.Live && b.Live)
                    {
                        Call(behaviour, method, other);
                    }
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
