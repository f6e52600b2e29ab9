/*
 * Core packet that carries a list of StepMatch entries as the possible steps.
 */
using System.Collections.Generic;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using m3core.v3.cmp;

namespace Modules.Game.Core.Data.Objects.Core.Packet.Impl
{
    public class CorePossibleStepsPacket : CoreProcessPacket
    {
        #region Fields

        public List<StepMatch> PossibleSteps;

        #endregion Fields
    }
}
