// Part of the stand-in for the Unity engine: renderers, materials, textures, fonts, text meshes and text assets,
// plain holders of the values the scripts set and read (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool rendererEnabled = true;
        private Material shared;
        // A copy made by Instantiate shares the material until its own first use of material.
        [System.NonSerialized]
        private bool ownMaterial;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        // As in Unity, the first use of material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    shared = shared == null ? new Material() : (Material)Cloner.CloneAsset(shared);
                    ownMaterial = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownMaterial = true;
            }
        }

        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                ownMaterial = false;
            }
        }
    }

    public class Material : Object
    {
        private Texture texture;
        private Vector2 textureOffset;
        private System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();

        public Texture mainTexture
        {
            get { return texture; }
            set { texture = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return textureOffset; }
            set { textureOffset = value; }
        }

        public void SetColor(string name, Color color)
        {
            colors[name] = color;
        }
    }

    public class Texture : Object
    {
    }

    public sealed class Font : Object
    {
    }

    public class TextAsset : Object
    {
        private string content;

        private TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Font font { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public TextAlignment alignment { get; set; }

        public float lineSpacing { get; set; } = 1f;

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
