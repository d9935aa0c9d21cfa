// Stand-in for UnityEngine's built-in components and assets that the game uses: renderers, Canvas, Sprite, Animator, AudioSource, AudioClip, Rigidbody2D, Collider2D, TextAsset and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class SpriteMask : Renderer { }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>Keeps its parameters so they can be read back; it animates nothing.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        T Get<T>(string name) => parameters.TryGetValue(name, out object value) ? (T)value : default;
    }

    /// <summary>No sound is made: a source plays from Play until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) { }
    }

    /// <summary>The physics step applies velocity, or a pending MovePosition, and the transform follows.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 position) => target = position;

        internal void Step()
        {
            position = target ?? position + velocity * Time.fixedDeltaTime;
            target = null;
        }
    }

    public class Collider2D : Behaviour { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>The file Resources/&lt;path&gt;.* beside the program, as a TextAsset, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (systemTypeInstance != typeof(TextAsset) || !Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                return new TextAsset { text = File.ReadAllText(file) };
            return null;
        }
    }
}
