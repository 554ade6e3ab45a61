// Stand-in for Unity's scene loading (UnityEngine.SceneManagement, AsyncOperation): the host
// registers a builder per build index; a load replaces the scene's objects at the end of a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> s_Builders = new Dictionary<int, Action>();
        internal static (int Index, AsyncOperation Op)? s_Pending;
        static int s_Active;

        public static Scene GetActiveScene() => new Scene { buildIndex = s_Active };

        public static void LoadScene(int sceneBuildIndex) => s_Pending = (sceneBuildIndex, null);

        // The progress rises a tenth a frame up to 0.9; the scene is built at the end of the
        // frame after that, and then the operation is done.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            s_Pending = (sceneBuildIndex, op);
            return op;
        }

        internal static void EndOfFrame()
        {
            if (s_Pending == null) return;
            var (index, op) = s_Pending.Value;
            if (op != null && op.progress < 0.9f - 1e-4f)
            {
                op.progress = Math.Min(0.9f, op.progress + 0.1f);
                return;
            }
            if (op != null && !op.allowSceneActivation) return;
            s_Pending = null;
            foreach (var g in Engine.Objects.Where(g => g.transform.parent == null && !g.m_DontDestroy).ToList())
                Engine.DestroyNow(g);
            Build(index);
            if (op != null) { op.progress = 1; op.isDone = true; }
        }

        internal static void Build(int index)
        {
            s_Active = index;
            Engine.Loading++;
            try { s_Builders[index](); }
            finally { Engine.Loading--; }
            Engine.WakeLoaded();
        }
    }
}
