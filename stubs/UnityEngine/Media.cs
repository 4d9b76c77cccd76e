// Stand-in for Unity: lines, particles, sound and textures are only recorded; nothing is drawn or
// heard. Gizmos draw nothing, since the editor is not rebuilt.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }

        /// <summary>
        /// Only adds to a running total that never falls, unlike Unity, whose particleCount is the
        /// number of particles alive at that moment.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of that many samples at that frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        float playedAt = float.NaN;

        public void Play() => playedAt = Time.time;
        /// <summary>
        /// Playback is measured here in scaled game time, unlike Unity, where audio keeps playing
        /// in real time whatever Time.timeScale is.
        /// </summary>
        public bool isPlaying => clip != null && Time.time < playedAt + clip.length / pitch;
    }

    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;

        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>y counts from the bottom row, as in Unity.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            int i = ((height - 1 - y) * width + x) * 4;
            pixels[i] = (byte)(Mathf.Clamp01(color.r) * 255);
            pixels[i + 1] = (byte)(Mathf.Clamp01(color.g) * 255);
            pixels[i + 2] = (byte)(Mathf.Clamp01(color.b) * 255);
            pixels[i + 3] = (byte)(Mathf.Clamp01(color.a) * 255);
        }

        public byte[] EncodeToPNG()
        {
            using var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }
}
