// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button, Slider): the components hold their
// values; a button's or slider's listeners run when the host presses or moves it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> m_Calls = new List<Action>();
        public void AddListener(Action call) => m_Calls.Add(call);
        public void Invoke() { foreach (var c in m_Calls.ToArray()) c(); }
    }
    public class UnityEvent<T>
    {
        readonly List<Action<T>> m_Calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => m_Calls.Add(call);
        public void Invoke(T value) { foreach (var c in m_Calls.ToArray()) c(value); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public float lineSpacing = 1;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// This does nothing here; in Unity it resizes the image's RectTransform to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        public float value = 1;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
    }
}
