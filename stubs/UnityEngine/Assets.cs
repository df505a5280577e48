// Stand-in for the Unity engine's assets and sound: Texture, Texture2D, TextAsset, Font, AudioClip,
// AudioSource (a Play prints the clip: the stand-in for a speaker) and ScreenCapture (the
// renderer's stand-in writes a blank PNG). Images are read and written by StbImageSharp and
// StbImageWriteSharp.
using System.IO;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// ScreenCapture writes its blank PNG at once, at Screen's current size, whereas Unity captures
    /// the rendered frame once that frame ends.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        // RGBA, 4 bytes a pixel.
        byte[] m_pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new byte[width * height * 4];
        }

        internal Texture2D(byte[] png)
        {
            ImageResult image = ImageResult.FromMemory(png, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            m_pixels = image.Data;
        }

        public byte[] EncodeToJPG()
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WriteJpg(m_pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
            return stream.ToArray();
        }

        internal byte[] encodeToPNG()
        {
            MemoryStream stream = new MemoryStream();
            new ImageWriter().WritePng(m_pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.print("play " + (clip ? clip.name : "nothing") + (mute ? " (muted)" : ""));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable()
        {
            isPlaying = false;
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).encodeToPNG());
        }
    }
}
