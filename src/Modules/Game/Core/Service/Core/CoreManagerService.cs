/*
 * Drains the core process result queue once per Update and routes each packet by its PacketType to
 * a handler. Each handler stores the packet in the matching slot of _coreProcessModel and then
 * dispatches the related success signal with it. The matches, boosters and fireworks packets share
 * the single PackagesPacket slot, so the latest of them replaces any earlier one. LateUpdate and
 * FixedUpdate are empty.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Objects.Core.Packet.Types;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Service.Base;

namespace Modules.Game.Core.Service.Core
{
    public class CoreManagerService : ServiceBase, IUpdatableEntity
    {
        public CoreManagerService(GameContext gameContext)
            : base(gameContext)
        {
        }

        public void Update()
        {
            UpdateResultPackets();
        }

        public void LateUpdate()
        {
        }

        public void FixedUpdate()
        {
        }


        private void UpdateResultPackets()
        {
            var resultPackets = _coreProcessModel.ResultPackets;
            CoreProcessPacket packet;
            // Loops until Count reaches zero, so packets queued while handlers run are also
            // handled in this same Update; a failed TryDequeue simply goes back to the count
            // check.
            while (resultPackets.Count != 0)
            {
                if (resultPackets.TryDequeue(out packet))
                {
                    HandleResultPacket(packet);
                }
            }

        }


        private void HandleResultPacket(CoreProcessPacket packet)
        {
            // Each cast follows PacketType, so a packet whose runtime class does not match its
            // type throws InvalidCastException; packet types without a case are dropped.
            switch (packet.PacketType)
            {
                case CoreProcessPacketType.Fill:
                    HandleFillPacket((CoreFillPacket)packet);
                    break;
                case CoreProcessPacketType.Input:
                    HandleInputPacket((CoreInputPacket)packet);
                    break;
                case CoreProcessPacketType.PossibleSteps:
                    HandlePossibleMatchStepsPacket((CorePossibleStepsPacket)packet);
                    break;
                case CoreProcessPacketType.Shuffle:
                    HandleShufflePacket((CoreShufflePacket)packet);
                    break;
                case CoreProcessPacketType.ActionMatches:
                    HandleMatchesPacket((CorePackagesPacket)packet);
                    break;
                case CoreProcessPacketType.ActionBoosters:
                    HandleBoostersPacket((CorePackagesPacket)packet);
                    break;
                case CoreProcessPacketType.ActionFireworks:
                    HandleFireworksPacket((CorePackagesPacket)packet);
                    break;
            }
        }


        private void HandleFillPacket(CoreFillPacket packet)
        {
            // The model is set before the signal, so listeners that read _coreProcessModel during
            // dispatch already see this packet.
            _coreProcessModel.FillPacket = packet;
            _fillProcessSuccessSignal.Dispatch(packet);
        }

        private void HandleInputPacket(CoreInputPacket packet)
        {
            _coreProcessModel.InputPacket = packet;
            _inputProcessSuccessSignal.Dispatch(packet);
        }

        private void HandlePossibleMatchStepsPacket(CorePossibleStepsPacket packet)
        {
            _coreProcessModel.PossibleStepsPacket = packet;
            _possibleStepsProcessSuccessSignal.Dispatch(packet);
        }

        private void HandleShufflePacket(CoreShufflePacket packet)
        {
            _coreProcessModel.ShufflePacket = packet;
            _shuffleProcessSuccessSignal.Dispatch(packet);
        }

        private void HandleMatchesPacket(CorePackagesPacket packet)
        {
            // Uses the same PackagesPacket slot as boosters and fireworks; only the dispatched
            // signal differs.
            _coreProcessModel.PackagesPacket = packet;
            _matchesProcessSuccessSignal.Dispatch(packet);
        }

        private void HandleBoostersPacket(CorePackagesPacket packet)
        {
            _coreProcessModel.PackagesPacket = packet;
            _boostersProcessSuccessSignal.Dispatch(packet);
        }

        private void HandleFireworksPacket(CorePackagesPacket packet)
        {
            _coreProcessModel.PackagesPacket = packet;
            _fireworksProcessSuccessSignal.Dispatch(packet);
        }
    }
}
