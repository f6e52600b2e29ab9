// Stand-in for TextMesh Pro (TMPro): a UI text that holds its text and alpha; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text { get; set; }

        public float alpha
        {
            get { return color.a; }
            set
            {
                var c = color;
                c.a = value;
                color = c;
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
