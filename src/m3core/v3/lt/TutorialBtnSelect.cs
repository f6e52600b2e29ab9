/*
 * A button in the tutorial cell picker that stores its board position, shows it as "[ i, j ]",
 * shows its place in the selection list and switches between normal and selected colours. select
 * mirrors the shown colour so the owner can toggle it.
 */
using m3core.v3.cmp;
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt
{
    public class TutorialBtnSelect : MonoBehaviour
    {
        public Color colorNormal;
        public Color colorSelect;

        public Image image;
        public Text label;
        public Text index;

        public bool select = false;

        public PVector2 pos;

        public void setIdx(int idx)
        {
            // The index label is optional, and -1 blanks it instead of printing a number.
            if (index == null)
            {
                return;
            }
            if (idx == -1)
            {
                index.text = string.Empty;
            }
            else
            {
                index.text = idx + string.Empty;
            }
        }

        public void setPos(int i, int j)
        {
            pos = new PVector2(i, j);

            if (label != null)
            {
                label.text = "[ " + i + ", " + j + " ]";
            }
        }

        public void activateSelect(bool state)
        {
            image.color = state ? colorSelect : colorNormal;
            select = state;
        }
    }
}
