/*
 * Fits the gameplay stage to a UI rectangle. Recalculate first sizes the orthographic game camera
 * from the rectangle's width relative to the canvas width. It then moves the stage so it sits
 * under the rectangle's on-screen position as seen by the HUD camera.
 */
using UnityEngine;

namespace Modules.States.InGame.Game
{
    public class GameStageController
    {
        /// <summary>
        /// A world-unit constant, scaled by the rectangle's share of the canvas width to give the
        /// orthographic size.
        /// </summary>
        private const float StageSize = 12.9f;

        private Camera _camera;

        private Camera _cameraHUD;

        private Transform _stage;

        //==============================================================================================================
        // Constructors
        //==============================================================================================================

        public GameStageController()
        {
        }

        //==============================================================================================================
        // Setup & Clear methods
        //==============================================================================================================

        public void Setup(Camera camera, Camera cameraHUD, Transform stage)
        {
            _camera = camera;
            _cameraHUD = cameraHUD;
            _stage = stage;
        }

        public void Clear()
        {
            _camera = null;
            _stage = null;
        }
        
        //==============================================================================================================
        // Methods
        //==============================================================================================================

        public void Recalculate(RectTransform targetRect, float canvasSizeX)
        {
            // Size must come first because ScreenToWorldPoint on an orthographic camera depends on
            // orthographicSize. In the other order, the stage would be placed using the old size.
            UpdateCameraSize(targetRect, canvasSizeX);
            UpdateStagePosition(targetRect);
        }

        private void UpdateCameraSize(RectTransform targetRect, float canvasSizeX)
        {
            // For a 1080-wide canvas and a 540-wide rectangle this gives 12.9 / 1080 * 540 = 6.45.
            // A canvasSizeX of zero gives a non-finite size.
            float cameraSize = StageSize / canvasSizeX * targetRect.rect.size.x;

            _camera.orthographicSize = cameraSize;
        }

        private void UpdateStagePosition(RectTransform targetRect)
        {
            // Projects the rectangle's world position to screen pixels through the HUD camera,
            // then back into world space through the game camera, linking the two camera spaces.
            Vector3 targetPositionInHUDScreen = _cameraHUD.WorldToScreenPoint(targetRect.transform.position);
            Vector3 targetPositionInStage = _camera.ScreenToWorldPoint(targetPositionInHUDScreen);

            // The stage keeps its own z, so only its x and y follow the rectangle.
            _stage.position = new Vector3(targetPositionInStage.x, targetPositionInStage.y, _stage.position.z);
        }
    }
}
