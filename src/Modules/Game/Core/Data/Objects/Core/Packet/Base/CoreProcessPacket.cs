/*
 * Base for core process packets: PacketType tags which kind of packet an instance is.
 */
using Modules.Game.Core.Data.Objects.Core.Packet.Types;

namespace Modules.Game.Core.Data.Objects.Core.Packet.Base
{
    public class CoreProcessPacket
    {
        #region Fields

        public CoreProcessPacketType PacketType;

        #endregion Fields
    }
}
