/*
 * Core packet carrying an input: parallel arrays of input ids and coordinates, the CoreInputType
 * and the TypeInputResult.
 */
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using Modules.Game.Core.Data.Types.Enum.Input;
using m3core.v3.cmp;
using m3core.v3.type;

namespace Modules.Game.Core.Data.Objects.Core.Packet.Impl
{
    public class CoreInputPacket : CoreProcessPacket
    {
        #region Fields

        public int[] InputIds;
        public PVector2[] InputCoords;
        public CoreInputType InputType;
        public TypeInputResult InputResult;

        #endregion Fields
    }
}
