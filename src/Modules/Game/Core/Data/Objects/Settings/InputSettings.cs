/*
 * Serializable input setup: the camera used for input and the EasyTouch input manager.
 */
using System;
using Common.Managers.Input;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class InputSettings
    {
        public Camera InputCamera;
        public EasyTouchInputManager InputManager;
    }
}
