// Stand-in for Unity's camera, input, screen, audio, animation, rendering, textures and WWW.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float DefaultSize = 6.4f;
        public float orthographicSize { get; set; } = DefaultSize;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.Live)
                {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        // Orthographic, looking along +z; the screen's centre is the camera's position. A screen z is a distance in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        // The screen point (z 0, as Input.mousePosition) under a world point, through Camera.main or a default camera at the origin.
        internal static Vector3 WorldToScreen(Vector3 world)
        {
            Camera cam = main;
            Vector3 c = cam != null ? cam.transform.position : Vector3.zero;
            float size = cam != null ? cam.orthographicSize : DefaultSize, aspect = (float)Screen.width / Screen.height;
            return new Vector3(((world.x - c.x) / (size * aspect) + 1) / 2 * Screen.width, ((world.y - c.y) / size + 1) / 2 * Screen.height, 0);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 720 by 1280 in this stub, whereas Unity reports the real screen
        /// or window size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;

        public void Play() { Note(clip, volume); }
        /// <summary>
        /// This only prints; Unity creates a temporary object with an AudioSource at the position
        /// and plays the clip there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Note(clip, volume); }

        static void Note(AudioClip clip, float volume)
        {
            Console.WriteLine("[audio] plays " + (clip == null ? "(no clip)" : clip.name) + " at volume " + volume);
        }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools;
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) { (bools ??= new Dictionary<string, bool>())[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object
    {
        internal Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the size from a PNG header; other data is refused and leaves the texture as it was.
        public bool LoadImage(byte[] data)
        {
            // JPEG data is refused here, although Unity decodes JPEG as well as PNG; the pixels
            // are never read.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }

        public byte[] EncodeToJPG() { return new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }; }
    }

    public class WWW
    {
        public WWW(string url) { }
        public WWW(string url, byte[] postData) { }
        /// <summary>
        /// Every request fails here: error is always set, and text and texture are null, whereas
        /// Unity's WWW fetches the url.
        /// </summary>
        public string error { get { return "no network here"; } }
        public string text { get { return null; } }
        public Texture2D texture { get { return null; } }
    }
}
