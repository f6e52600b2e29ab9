/*
 * Serializable wrapper holding the PoolManager reference.
 */
using System;
using Common.Managers.Pool.Impl;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class PoolSettings
    {
        public PoolManager PoolManager;
    }
}
