// Stand-in for the Unity engine: the components and assets that the game's scripts use. Nothing is
// drawn or heard; a text that changes and a clip that plays are printed as a line on the screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component CopyTo(GameObject owner)
        {
            Renderer copy = (Renderer)base.CopyTo(owner);
            copy.material = new Material(material);
            return copy;
        }
    }

    public class Material
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        internal Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            offsets.TryGetValue(propertyName, out offset);
            return offset;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }
    }

    public class Texture2D : Object
    {
        readonly int width;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        /// <summary>Unity uploads the pixels to the graphics card here; nothing is drawn.</summary>
        public void Apply()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip sound)
        {
            Engine.Print(gameObject.name + " plays " + sound.name);
        }
    }

    public class TextMesh : Component
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set
            {
                if (value == shown)
                    return;
                shown = value;
                Engine.Print(gameObject.name + ": \"" + value + "\"");
            }
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>The scene's camera.</summary>
        public static Camera mainCamera
        {
            // Unity picks the first enabled camera tagged MainCamera; this stub ignores tags and
            // enabled state and returns the first Camera on any object still in the scene.
            get { return Engine.objects.Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10;
    }
}
