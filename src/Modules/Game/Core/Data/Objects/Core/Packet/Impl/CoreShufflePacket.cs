/*
 * Core packet holding the GElement list for a shuffle, together with the IsPossibleShuffle flag.
 */
using System.Collections.Generic;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using m3core.v3.game.api;

namespace Modules.Game.Core.Data.Objects.Core.Packet.Impl
{
    public class CoreShufflePacket : CoreProcessPacket
    {
        #region Fields

        public List<GElement> ShuffleElements;
        public bool IsPossibleShuffle;

        #endregion Fields
    }
}
