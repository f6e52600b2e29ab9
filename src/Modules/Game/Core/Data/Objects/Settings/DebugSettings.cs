/*
 * Serializable debug switches: logging and free swapping flags.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class DebugSettings
    {
        public bool LogEnabled;
        public bool FreeSwapEnabled;
    }
}
