// Stand-in for the Unity engine's camera, renderers, materials, textures, lights, particles and text meshes: nothing is drawn, the values are kept.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, fieldOfView = 60;
        public bool orthographic;
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        // A plain projection: orthographic cameras map orthographicSize to half the screen height;
        // perspective ones project through fieldOfView.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float half = orthographic ? orthographicSize : Math.Max(p.z, 1e-4f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float scale = Screen.height * 0.5f / half;
            return new Vector3(Screen.width * 0.5f + p.x * scale, Screen.height * 0.5f + p.y * scale, p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = orthographic ? orthographicSize : Math.Max(position.z, 1e-4f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float scale = half / (Screen.height * 0.5f);
            return transform.TransformPoint(new Vector3((position.x - Screen.width * 0.5f) * scale, (position.y - Screen.height * 0.5f) * scale, position.z));
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub; Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        /// <summary>
        /// Every texture reports a size of 0 here, unlike Unity's real dimensions, and the sized
        /// Texture2D constructor ignores its arguments.
        /// </summary>
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        // The downloaded bytes; nothing is decoded.
        public byte[] bytes;
        public Texture2D() { }
        public Texture2D(int width, int height) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;
        public int renderQueue = 2000;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        public Material sharedMaterial { get { return shared; } set { shared = value; } }
        /// <summary>
        /// Unity gives each renderer its own copy of the shared material on the first read of
        /// material; this stub returns the shared one itself.
        /// </summary>
        public Material material { get { return shared; } set { shared = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Font : Object
    {
        public Material material;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public int fontSize;
        public TextAnchor anchor;
        public Color color = Color.white;
    }
}
