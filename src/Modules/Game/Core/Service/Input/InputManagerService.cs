/*
 * Turns touch and swipe gestures from the input manager into press-down, press-up and swipe
 * commands for game actors. Subscribe attaches five handlers and allocates a one-slot 2D raycast
 * buffer. Unsubscribe detaches them and drops the buffer, so hit testing works only while
 * subscribed. Touch start records where, and on which actor, a press began. The swipe handler
 * measures the finger's world position against that start and dispatches once the drag passes a
 * distance threshold. Each handler finds its target by casting from the camera through the screen
 * point and reading the first collider found.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using Modules.Game.Core.Context;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.Data.Types.Const.Input;
using Modules.Game.Core.Data.Types.Enum.Input;
using Common.Managers.Input;

namespace Modules.Game.Core.Service.Input
{
    /// <summary>
    /// 输入管理服务
    /// </summary>
    public class InputManagerService : ServiceBase
    {
        public InputManagerService(GameContext gameContext) : base(gameContext)
        {
        }

        public void Subscribe()
        {
            // Detaching first means a repeated Subscribe leaves each handler attached once;
            // removing a delegate that was never added does nothing for a C# event.
            Unsubscribe();

            var inputManager = this._inputModel.InputManager;

            inputManager.OnTouchStart += this.InputManager_TouchStart;
            inputManager.OnTouchUp += this.InputManager_TouchUp;
            inputManager.OnSwipeStart += this.InputManager_SwipeStart;
            inputManager.OnSwipe += this.InputManager_Swipe;
            inputManager.OnSwipeEnd += this.InputManager_SwipeEnd;

            // 初始化2D命中检测碰撞器
            this._inputModel.RaycastResults = new RaycastHit2D[1];
        }

        public void Unsubscribe()
        {
            var inputManager = this._inputModel.InputManager;

            inputManager.OnTouchStart -= this.InputManager_TouchStart;
            inputManager.OnTouchUp -= this.InputManager_TouchUp;
            inputManager.OnSwipeStart -= this.InputManager_SwipeStart;
            inputManager.OnSwipe -= this.InputManager_Swipe;
            inputManager.OnSwipeEnd -= this.InputManager_SwipeEnd;

            // 释放2D命中检测碰撞器
            this._inputModel.RaycastResults = null;
        }

        /// <summary>
        /// Start and current fields get the same world point and actor, so later swipe math
        /// measures from here. The target is null when the touch lands on no actor, and PressDown
        /// is dispatched either way.
        /// </summary>
        private void InputManager_TouchStart(Gesture gesture)
        {
            if (this._inputModel.InputManager == null)
                return;

            // 检测目标
            var screenPosition = gesture.position;
            var target = this.HitTest<GameActor>(screenPosition);

            // 计算起始位置
            var inputCamera = this._inputModel.InputCamera;
            // ScreenToWorldPoint reads the Vector2 as a screen point with zero depth, and the cast
            // keeps only world X and Y.
            var worldPosition = (Vector2)inputCamera.ScreenToWorldPoint(screenPosition);

            // 记录按下信息
            this._inputModel.StartPosition = worldPosition;
            this._inputModel.StartActor = target;

            // 记录当前状态
            this._inputModel.CurrentPosition = worldPosition;
            this._inputModel.CurrentActor = target;

            // 派发输入命令
            this._filterInputCommand.Execute(GestureInputType.PressDown, target);
        }

        /// <summary>
        /// Clears the current position and actor but leaves StartPosition and StartActor in place
        /// until the next TouchStart overwrites them.
        /// </summary>
        private void InputManager_TouchUp(Gesture gesture)
        {
            if (this._inputModel.InputManager == null)
                return;

            // 重置当前状态
            this._inputModel.CurrentPosition = Vector3.zero;
            this._inputModel.CurrentActor = null;

            // 检测目标
            var screenPosition = gesture.position;
            // The release point is hit-tested afresh, so PressUp may name a different actor than
            // PressDown, or null.
            var target = this.HitTest<GameActor>(screenPosition);

            // 派发输入命令
            this._filterInputCommand.Execute(GestureInputType.PressUp, target);
        }

        /// <summary>
        /// Marks a swipe as active and zeroes direction and length, so values from an earlier drag
        /// can't leak into this one.
        /// </summary>
        private void InputManager_SwipeStart(Gesture gesture)
        {
            if (this._inputModel.InputManager == null)
                return;

            // 状态初始化
            this._inputModel.IsSwipe = true;
            this._inputModel.SwipeDirection = Vector2.zero;
            this._inputModel.SwipeSqrLength = 0.0f;
        }

        /// <summary>
        /// Updates are ignored unless a swipe is active and the press began on an actor, and a zero
        /// swipe vector from the gesture is skipped too.
        /// </summary>
        private void InputManager_Swipe(Gesture gesture)
        {
            if (this._inputModel.InputManager == null)
                return;

            // 过滤无效滑动情况
            if (!this._inputModel.IsSwipe || this._inputModel.StartActor == null)
                return;

            if (gesture.swipeVector == Vector2.zero)
                return;

            var screenPosition = gesture.position;

            // 计算当前位置
            var inputCamera = this._inputModel.InputCamera;
            // The direction is measured in world units from the press start, not from the previous
            // update, so it covers the whole drag.
            var currentPosition = (Vector2)inputCamera.ScreenToWorldPoint(screenPosition);

            // 计算起始位置
            var startPosition = this._inputModel.StartPosition;

            // 计算移动方向
            var swipeDirection = currentPosition - startPosition;

            // 计算移动距离
            var swipeSqrLength = swipeDirection.sqrMagnitude;

            // 记录移动信息
            this._inputModel.SwipeSqrLength = swipeSqrLength;
            // Direction, length and current position are stored even below the threshold; only the
            // actor hit test and the Swipe command wait for it. Squared lengths are compared with
            // the squared constant to avoid a square root: a drag of (0.3, 0.4) has squared length
            // 0.25 and passes any threshold of 0.5 or less.
            this._inputModel.SwipeDirection = swipeDirection;

            // 记录当前状态
            this._inputModel.CurrentPosition = currentPosition;

            // 如果小于滑动的开始距离，则不视为有效移动
            if (swipeSqrLength < InputConfigs.SwipeDistanceSqrtDelta * InputConfigs.SwipeDistanceSqrtDelta)
                return;

            // 检测目标
            var target = this.HitTest<GameActor>(screenPosition);

            // 记录当前状态
            this._inputModel.CurrentActor = target;

            // 派发输入命令
            this._filterInputCommand.Execute(GestureInputType.Swipe, target);
        }

        /// <summary>
        /// Only the active flag is cleared; direction, length and current state keep their last
        /// values until the next swipe or touch.
        /// </summary>
        private void InputManager_SwipeEnd(Gesture gesture)
        {
            if (this._inputModel.InputManager == null)
                return;

            // 重置移动状态
            this._inputModel.IsSwipe = false;
        }

        /// <summary>
        /// Returns null when nothing is hit or when the hit object has no component of type T.
        /// </summary>
        private T HitTest<T>(Vector2 inputPosition) where T : GameActor
        {
            var inputCamera = this._inputModel.InputCamera;
            var hitTestTransform = this.HitTest2D(inputCamera, inputPosition);

            T hitTestActor = null;

            if (hitTestTransform != null)
                hitTestActor = hitTestTransform.GetComponent(typeof(T)) as T;

            return hitTestActor;
        }

        private Transform HitTest2D(Camera inputCamera, Vector2 inputPosition)
        {
            // This buffer exists only between Subscribe and Unsubscribe.
            var raycastResults = this._inputModel.RaycastResults;

            var screenRay = inputCamera.ScreenPointToRay(inputPosition);
            var rayStartPosition = (Vector2)screenRay.origin;
            var rayDirection = (Vector2)screenRay.direction;

            // The default mask has every bit set except bit 2, so that one layer is excluded from hit
            // testing.
            Physics2D.RaycastNonAlloc(rayStartPosition, rayDirection, raycastResults, float.PositiveInfinity, Physics2D.DefaultRaycastLayers);

            // With one slot, only the first hit the cast reports is read.
            var raycastResult = raycastResults[0];
            var raycastTransform = raycastResult.transform;

            // The non-allocating cast writes only the slots of actual hits, so clearing the slot
            // stops a miss on the next call from returning this hit again.
            raycastResults[0] = default(RaycastHit2D);

            return raycastTransform;
        }
    }
}
