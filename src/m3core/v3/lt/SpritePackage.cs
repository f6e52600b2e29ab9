/*
 * A component that only holds a sprite array for other scripts.
 */
using UnityEngine;

namespace m3core.v3.lt {
    public class SpritePackage : MonoBehaviour {

        public Sprite[] sprites;
    }
}
