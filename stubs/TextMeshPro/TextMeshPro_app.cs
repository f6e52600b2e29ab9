// Stand-in for TextMesh Pro (TMPro): the world-space text component; like the UI one it holds its text and alpha.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        public Color32 outlineColor { get; set; }

        public Material fontMaterial { get; set; } = new Material((Shader)null);
    }
}
