// Stand-in for Unity Ads (UnityEngine.Advertisements). No ad service is reached: Initialize makes
// it ready, and Show plays a video that ends Finished a few seconds later and reports to the
// callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool s_Ready;
        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode) { s_Ready = true; }
        public static bool IsReady() => s_Ready && !isShowing;
        public static bool IsReady(string placementId) => IsReady();

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!IsReady())
            {
                showOptions?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            isShowing = true;
            Video.Play(() =>
            {
                isShowing = false;
                showOptions?.resultCallback?.Invoke(ShowResult.Finished);
            });
        }

        // The video runs in real time on a hidden object of its own.
        class Video : MonoBehaviour
        {
            Action m_Done;
            float m_Left = 3;

            internal static void Play(Action done)
            {
                var g = new GameObject("Advertisement");
                DontDestroyOnLoad(g);
                g.AddComponent<Video>().m_Done = done;
            }

            void Update()
            {
                m_Left -= Time.unscaledDeltaTime;
                if (m_Left > 0) return;
                Destroy(gameObject);
                m_Done();
            }
        }
    }
}
