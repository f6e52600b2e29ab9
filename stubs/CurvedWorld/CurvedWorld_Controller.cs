// Stand-in for VacuumShaders Curved World: the controller only holds the bend that its shaders would apply.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
    public class CurvedWorld_Controller : MonoBehaviour
    {
        // Set in the scene; the map reads its x to place characters along the curve.
        public Vector3 bend;

        public Vector3 GetBend()
        {
            return bend;
        }
    }
}
