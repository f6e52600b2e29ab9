/*
 * Core packet whose payload is a list of IPackage objects from the m3core API.
 */
using System.Collections.Generic;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using m3core.v3.api;

namespace Modules.Game.Core.Data.Objects.Core.Packet.Impl
{
    public class CorePackagesPacket : CoreProcessPacket
    {
        #region Fields

        public List<IPackage> Packages;

        #endregion Fields
    }
}
