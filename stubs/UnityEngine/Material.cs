// Stand-in for Unity's Material: shader properties kept in dictionaries.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Shader property values by name (colour "_Color", main texture "_MainTex").</summary>
    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        /// <summary>
        /// This stub allows a material with no shader, which Unity's Material has no constructor
        /// for, so property reads fall back to the defaults below.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
        }

        public Color color
        {
            get { return colors.TryGetValue("_Color", out Color c) ? c : Color.white; }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => textureOffsets[name] = value;
    }
}
