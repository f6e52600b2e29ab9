/*
 * An integer spin box over an InputField. The field's text is the only storage, so value parses it
 * on every read and writes it on every set. Start sets it to minValue, and incValue and decValue
 * step by one, clamped to [minValue, maxValue].
 */
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt
{
    public class UINumeric : MonoBehaviour
    {
        public InputField textValue;

        public int value
        {
            get
            {
                // int.Parse throws if the field holds empty or non-numeric text.
                return int.Parse(textValue.text);
            }
            set
            {
                textValue.text = value + string.Empty;
            }
        }


        public int minValue;
        public int maxValue;


        void Start()
        {
            value = minValue;
        }

        public void incValue()
        {
            int val = value;
            val++;
            if (val >= maxValue)
            {
                val = maxValue;
            }
            value = val;
        }

        public void decValue()
        {
            int val = value;
            val--;
            if (val <= minValue)
            {
                val = minValue;
            }
            value = val;
        }
    }
}
