// Part of the engine stand-in: renderers and blank art (nothing is drawn; values are kept for read-back).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// An unknown name still yields a new Shader here, whereas Unity's Shader.Find returns
        /// null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get => mat ??= new Material((Shader)null) { name = name }; set => mat = value; }
    }

    public class MeshRenderer : Renderer
    {
        // In front of the main camera and inside its view.
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !cam) return false;
                Vector3 p = cam.WorldToScreenPoint(transform.position);
                return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }
}
