/*
 * Tags an object with a screen orientation chosen in the inspector, which is exposed read-only.
 */
using Modules.App.Services.Display.Types;
using UnityEngine;

namespace Modules.Environments.Misc {
public class OrientationTransform : MonoBehaviour {
    [SerializeField]
    private ScreenOrientationType _orientationType;

    public ScreenOrientationType OrientationType { get { return _orientationType; } }
}
}
