// Stand-in for Unity's rendering and sound components (UnityEngine: SpriteRenderer, MeshRenderer,
// TextMesh, Camera, Light, Sprite, Material, Font, Texture2D, AudioSource, AudioClip). Nothing is
// drawn or heard: they hold their values, and a playing source's time advances.
using System;
using System.IO;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object
    {
        /// <summary>
        /// A clip lasts one second here unless the field is set; in Unity the length is read-only
        /// and comes from the clip's audio data.
        /// </summary>
        public float length = 1;
    }
    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public float lineSpacing = 1;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }
    public class Light : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop;
        [NonSerialized] public float time;
        [NonSerialized] bool m_Playing;
        public bool isPlaying => m_Playing;

        public void Play() { m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; time = 0; }
        // A one-shot does not change the source's own clip or time.
        public void PlayOneShot(AudioClip clip) { }

        internal override void EngineFrame()
        {
            if (!m_Playing) return;
            time += Time.deltaTime;
            float length = clip != null ? clip.length : 0;
            if (length > 0 && time >= length)
            {
                if (loop) time -= length;
                else Stop();
            }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        readonly Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color c) => m_Pixels[y * width + x] = c;

        // The screen is blank (opaque black) here, so reading it fills the area with black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
        }
        public void Apply() { }

        byte[] Rgba()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    // Unity's rows run bottom up; image files run top down.
                    var c = m_Pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    data[i] = Byte(c.r); data[i + 1] = Byte(c.g); data[i + 2] = Byte(c.b); data[i + 3] = Byte(c.a);
                }
            return data;
        }
        static byte Byte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality)
        {
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, quality);
            return stream.ToArray();
        }
    }
}
