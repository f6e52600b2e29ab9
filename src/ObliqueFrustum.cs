/*
 * Skews a camera's projection by writing Obl into the matrix entries that offset the frustum
 * horizontally and vertically, both in play mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObliqueFrustum : MonoBehaviour
{

    public Camera cam;
    private Vector2 scrn;
    public Vector2 Obl = Vector2.zero;

    void Update()
    {
        // When the screen size changes, the projection is reset to the camera's default for the
        // new aspect before the skew is written again, so the offsets never stack.
        if (scrn.x != Screen.width || scrn.y != Screen.height)
        {
            cam.ResetProjectionMatrix();
            SetObliqueness(Obl.x, Obl.y);
            scrn.x = Screen.width;
            scrn.y = Screen.height;
        }
    }

    void OnEnable()
    {
        scrn.x = Screen.width;
        scrn.y = Screen.height;
        cam.ResetProjectionMatrix();
        SetObliqueness(Obl.x, Obl.y);
    }

    void OnDisable()
    {
        cam.ResetProjectionMatrix();
    }

    private void SetObliqueness(float horizObl, float vertObl)
    {
        Matrix4x4 mat = cam.projectionMatrix;
        mat[0, 2] = horizObl;
        mat[1, 2] = vertObl;
        cam.projectionMatrix = mat;
    }
}
