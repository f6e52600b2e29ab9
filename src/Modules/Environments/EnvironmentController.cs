/*
 * Picks the character anchor transform that matches the current screen orientation and passes the
 * same orientation on to the parallax camera. UpdateOrientation must run before CharacterGizmo
 * holds a value, and Release clears it again. In the editor, every anchor is drawn as a blue wire
 * sphere so it can be placed by eye.
 */
using Modules.App.Services.Display.Types;
using Modules.Environments.Misc;
using UnityEngine;

namespace Modules.Environments {
public class EnvironmentController : MonoBehaviour {
    [SerializeField]
    private ParalaxCameraMovement _paralaxCamera;
    [SerializeField]
    private OrientationTransform[] _characterGizmos;

    private Transform _characterGizmo;

    public ParalaxCameraMovement ParalaxCamera { get { return _paralaxCamera; } }
    public Transform CharacterGizmo { get { return _characterGizmo; } }


    ////////////////////////////////////////
    // PUBLIC METHODS
    public virtual void Initialize() {
    }

    public virtual void Release() {
        _characterGizmo = null;
    }

    public void UpdateOrientation(ScreenOrientationType orientationType) {
        OrientationTransform characterGizmo = GetCharacterGizmo(orientationType);

        // CharacterGizmo becomes null when the array is missing or the orientation has no mapped
        // slot.
        _characterGizmo = characterGizmo != null ? characterGizmo.transform : null;

        _paralaxCamera.UpdateOrientation(orientationType);
    }

    /// <summary>
    /// Chooses by array position: Portrait takes slot 0, Landscape slot 1 and Landscape4x3 slot 2.
    /// The OrientationType stored on each entry is not consulted, so the array order alone decides
    /// the match. Any other orientation value yields null.
    /// </summary>
    private OrientationTransform GetCharacterGizmo(ScreenOrientationType orientationType) {
        if (_characterGizmos == null) {
            return null;
        }

        OrientationTransform gizmo = null;
        switch (orientationType) {
            case ScreenOrientationType.Portrait:
                gizmo = _characterGizmos[0];
                break;
            case ScreenOrientationType.Landscape:
                gizmo = _characterGizmos[1];
                break;
            case ScreenOrientationType.Landscape4x3:
                gizmo = _characterGizmos[2];
                break;
        }

        return gizmo;
    }

    private void OnDrawGizmos() {
        if (_characterGizmos == null) {
            return;
        }

        Gizmos.color = Color.blue;
        // Draws a sphere with a radius of 1 world unit at every entry.
        for (int i = 0, max = _characterGizmos.Length; i < max; ++i) {
            var gizmo = _characterGizmos[i].transform;
            Gizmos.DrawWireSphere(gizmo.position, 1.0f);
        }
    }
}
}
