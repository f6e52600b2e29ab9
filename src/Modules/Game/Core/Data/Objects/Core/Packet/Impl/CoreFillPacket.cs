/*
 * Core packet that carries a list of TrafficInstruction values as its fill instructions.
 */
using System.Collections.Generic;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using m3core.v3.cmp;

namespace Modules.Game.Core.Data.Objects.Core.Packet.Impl
{
    public class CoreFillPacket : CoreProcessPacket
    {
        #region Fields

        public List<TrafficInstruction> FillInstructions;

        #endregion Fields
    }
}
