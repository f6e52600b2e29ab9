/*
 * Holds one board cell's editable data: preset flag, color, power, position and an array of
 * per-layer properties. setArgs copies the scalar fields, plus each property's type and layer
 * count by index, for as many entries as this slot has. It copies neither the position nor the
 * properties' images.
 */
using UnityEngine;
using m3core.v3.cmp;
using m3core.v3.type;
using m3core.v3.impl;

namespace m3core.v3.lt
{
    public class ElementSlot : MonoBehaviour
    {

        public bool preset;
        public int color;
        public TypePower typePower;

        public PVector2 position { get; set; }

        public ESProperty[] properties;

        public void setArgs (ElementSlot element)
        {
            preset = element.preset;
            color = element.color;
            typePower = element.typePower;

            for (int i = 0; i < this.properties.Length; i++)
            {
                properties[i].type = element.properties[i].type;
                properties[i].numberLayer = element.properties[i].numberLayer;
            }
        }

    }

}
