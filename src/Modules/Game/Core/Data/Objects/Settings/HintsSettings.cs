/*
 * Serializable hint timing: an enable flag, a delay after last activity and an interval time.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class HintsSettings
    {
        public bool IsEnabled;
        public float LastActivityDelay;
        public float IntervalTime;
    }
}
