// Stand-in for TextMesh Pro (TMPro): the world-space text component, with the outline colour and the font material (underlay colour) the game's floating texts set; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        private Material _fontMaterial;

        public Color outlineColor { get; set; }

        // Each text gets its own copy of the font material, as in TMP.
        public Material fontMaterial
        {
            get { return _fontMaterial ?? (_fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"))); }
            set { _fontMaterial = value; }
        }
    }
}
