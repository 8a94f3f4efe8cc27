// Stand-in for Unity: camera, screen, window and drawing, with no pixels; art is blank assets with names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first Camera built, with no tag or active check; Unity's Camera.main needs
        /// the MainCamera tag.
        /// </summary>
        public static Camera main => Engine.Components.OfType<Camera>().FirstOrDefault();

        /// <summary>
        /// Returns the point unchanged; Unity maps it through the camera's projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            Engine.Write($"resolution {width}x{height}");
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Write("quit");
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class Sprite : Object
    {
    }

    public class RenderTexture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => _floats[name] = value;

        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
    }

    public static class Graphics
    {
        /// <summary>
        /// Draws nothing; Unity's Blit copies source into dest through the material.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class SpriteRenderer : Component
    {
        Sprite _sprite;
        public Color color;

        public Sprite sprite
        {
            get => _sprite;
            set
            {
                if (_sprite != value && value != null && gameObject.activeInHierarchy) Engine.Write("sprite " + name + " " + value.name);
                _sprite = value;
            }
        }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, (float Time, string Function)[]> clips = new Dictionary<string, (float, string)[]>();
        public (float Time, string Function)[] enableClip;
        readonly List<(double Due, string Function)> _playing = new List<(double, string)>();

        public void SetTrigger(string name)
        {
            Engine.Write("trigger " + this.name + " " + name);
            if (clips.TryGetValue(name, out var clip)) Play(clip);
        }

        void OnEnable()
        {
            if (enableClip != null) Play(enableClip);
        }

        void Play((float Time, string Function)[] clip)
        {
            _playing.Clear();
            _playing.AddRange(clip.Select(e => (Engine.Now + e.Time, e.Function)));
        }

        void Update()
        {
            foreach (var animationEvent in _playing.Where(e => Engine.Reached(e.Due)).ToList())
            {
                _playing.Remove(animationEvent);
                foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(script, animationEvent.Function);
            }
        }
    }
}
