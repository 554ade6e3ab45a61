// The stand-in's own door for the host program, which does what Unity and the scenes' assets
// would do: register scene builders, mark templates (prefabs), hold buttons and run frames.
// Nothing in the game's scripts calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Where print and Debug.Log go; the console by default.
        public static Action<string> Output = Console.WriteLine;
        // What the scripts threw, as Unity's console would show it.
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Print(string text) => Output(text);
        internal static void Fail(Exception ex)
        {
            Errors.Add(ex);
            Console.Error.WriteLine(ex);
        }

        public static void Scene(int buildIndex, Action build) => SceneManager.s_Builders[buildIndex] = build;

        // Loads a scene at once, as Unity loads the first scene of the build.
        public static void Start(int buildIndex) => SceneManager.Build(buildIndex);

        // Takes a hierarchy out of the scene: it wakes only as a clone made by Instantiate.
        public static GameObject Template(GameObject g)
        {
            g.m_Template = true;
            void Unlist(Transform t)
            {
                Engine.ToWake.Remove(t.gameObject);
                foreach (var ch in t.m_Children) Unlist(ch);
            }
            Unlist(g.transform);
            return g;
        }

        // The buttons ("Jump", "Left", "Right"), keys (KeyCode names) and mouse buttons ("Mouse0")
        // held from the next frame on, until changed.
        public static void Hold(params string[] names) => Input.s_Next = new HashSet<string>(names);

        public static void Frame(float seconds = 1 / 60f) => Engine.Frame(seconds);
        public static void Frames(int count, float seconds = 1 / 60f)
        {
            for (int i = 0; i < count; i++) Engine.Frame(seconds);
        }

        public static IEnumerable<GameObject> SceneObjects => Engine.Live();

        // Forgets every object and the clock, as a new start of the program.
        public static void Reset()
        {
            foreach (var g in Engine.Objects.ToList()) g.m_Destroyed = true;
            Engine.Objects.Clear();
            Engine.ToWake.Clear();
            Engine.Coroutines.Clear();
            Engine.Invokes.Clear();
            Engine.Destroys.Clear();
            Engine.s_FixedTime = 0;
            Physics2D.s_Triggers.Clear();
            Physics2D.s_Collisions.Clear();
            Errors.Clear();
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.s_Next = new HashSet<string>();
            Input.s_Held = new HashSet<string>();
            Input.s_Before = new HashSet<string>();
            SceneManager.s_Pending = null;
        }
    }
}
