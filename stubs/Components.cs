// Stand-in for Unity's built-in components and assets (Camera, renderers, ParticleSystem, Animator, audio,
// 2D colliders, Resources, Sprite, Texture2D, TextAsset). No renderer, sound device or physics engine:
// they keep what the game sets and give it back; Resources reads Assets/Resources of the current folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 6.4f;
        public RenderTexture targetTexture;
        /// <summary>
        /// Gives the first camera on a live object tagged MainCamera, even when that camera is
        /// disabled; Unity skips disabled cameras.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        // Orthographic: the screen's height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored and it is always treated as orthographic, while
            // Unity uses its full transform and projection. With the 720 by 1280 screen and a size
            // of 6.4, a pixel is 0.01 units, so screen point (720, 1280) lands 3.6 right of and
            // 6.4 above the camera.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) * unit, camera.y + (position.y - Screen.height / 2f) * unit, camera.z + position.z);
        }

        // Nothing is drawn: the target stays blank.
        public void Render() { }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        internal readonly int width, height;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Renderer : Behaviour { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[] { new GradientColorKey { color = Color.white }, new GradientColorKey { color = Color.white, time = 1 } };
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;
        public Gradient colorGradient = new Gradient();
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
        internal override Component Copy()
        {
            LineRenderer copy = (LineRenderer)base.Copy();
            copy.positions = (Vector3[])positions.Clone();
            copy.colorGradient = new Gradient { colorKeys = (GradientColorKey[])colorGradient.colorKeys.Clone() };
            return copy;
        }
    }

    // Plays nothing: alive for its duration after its object is enabled.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        internal float startTime = float.NegativeInfinity;
        Vector3 shapeRotation;
        Color startColor = Color.white;

        /// <summary>
        /// withChildren is ignored here.
        /// </summary>
        public bool IsAlive(bool withChildren) { return Time.time - startTime < duration; }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public MainModule main { get { return new MainModule(this); } }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public Vector3 rotation { get { return system.shapeRotation; } set { system.shapeRotation = value; } }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient { color = color }; }
        }
    }

    // Keeps its parameters; no clips play. What the scene's controller does with a parameter set is handed in.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();
        public Action<Animator, string> controller;
        public void SetBool(string name, bool value) { bools[name] = value; if (controller != null) controller(this, name); }
        public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
        /// <summary>
        /// Each call is appended and none is ever used up, so a trigger set twice shows twice;
        /// Unity resets a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); if (controller != null) controller(this, name); }
        public IEnumerable<string> Parameters()
        {
            foreach (KeyValuePair<string, bool> b in bools) yield return b.Key + "=" + b.Value;
            foreach (string t in triggers) yield return t + "!";
        }
        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            copy.triggers = new List<string>(triggers);
            return copy;
        }
    }

    public class AudioClip : Object { }

    // No sound device: it keeps note of each clip it was asked to play.
    public class AudioSource : Behaviour
    {
        public List<string> Played = new List<string>();
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Played.Add(clip == null ? "(none)" : clip.name); }
        internal override Component Copy()
        {
            AudioSource copy = (AudioSource)base.Copy();
            copy.Played = new List<string>();
            return copy;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public class Collision2D
    {
        public readonly Collider2D collider;
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    // Pixels as RGBA bytes, row 0 at the bottom as in Unity.
    public class Texture2D : Object
    {
        public readonly int width, height;
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        internal static Texture2D Decode(byte[] png)
        {
            StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(png, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            Texture2D texture = new Texture2D(image.Width, image.Height);
            for (int y = 0; y < image.Height; y++)
                Array.Copy(image.Data, (image.Height - 1 - y) * image.Width * 4, texture.pixels, y * image.Width * 4, image.Width * 4);
            return texture;
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Max(0, Math.Min(width - 1, x));
            y = Math.Max(0, Math.Min(height - 1, y));
            int i = (y * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        // Copies from RenderTexture.active, which no renderer has drawn on: a blank, opaque image.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
                    pixels[(y * width + x) * 4 + 3] = 255;
        }

        public byte[] EncodeToPNG()
        {
            byte[] flipped = new byte[pixels.Length];
            for (int y = 0; y < height; y++)
                Array.Copy(pixels, (height - 1 - y) * width * 4, flipped, y * width * 4, width * 4);
            MemoryStream stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(flipped, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    // Reads Assets/Resources under the current folder (the Unity project root).
    public static class Resources
    {
        static string Root { get { return Path.Combine("Assets", "Resources"); } }

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                T asset = Read(file, typeof(T)) as T;
                if (asset != null) return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string folder = Path.Combine(Root, path);
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    T asset = Read(file, typeof(T)) as T;
                    if (asset != null) list.Add(asset);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Only png, wav, ogg, bytes and txt files become assets, and an audio clip holds nothing
        /// but its name; any other file gives null here, where Unity also loads prefabs, materials
        /// and other asset kinds.
        /// </summary>
        static Object Read(string file, Type wanted)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    Texture2D texture = Texture2D.Decode(File.ReadAllBytes(file));
                    texture.name = name;
                    if (wanted == typeof(Sprite)) return new Sprite { name = name, texture = texture };
                    return texture;
                case ".wav":
                case ".ogg":
                    return new AudioClip { name = name };
                case ".bytes":
                case ".txt":
                    return new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
            }
            return null;
        }
    }
}
