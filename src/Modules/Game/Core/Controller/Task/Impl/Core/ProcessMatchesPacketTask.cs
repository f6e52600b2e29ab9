/*
 * Fetches the matched-action packages from the core provider and queues them as an ActionMatches
 * packet on the core process model's result queue, then flags the task complete. The flag is set
 * only after the packet is queued. Setup chooses whether Run does this inline or through UniRx on
 * another scheduler.
 */
using System;
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Objects.Core.Packet.Types;
using UniRx;

// ------------------------------------
// ProcessMatchesPacketTask
// ------------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessMatchesPacketTask : GameTask
    {
        /*
        * Fields
        */
        #region FIELDS

        // setup
        private bool _useSeparateThread;

        #endregion FIELDS

        /*
        * Constructor
        */
        #region CONSTRUCTOR

        public ProcessMatchesPacketTask(GameContext gameContext) : base(gameContext)
        {
            // empty implementation
        }

        #endregion CONSTRUCTOR

        /*
        * Setup
        */
        #region SETUP

        public void Setup(bool useSeparateThread)
        {
            _useSeparateThread = useSeparateThread;
        }

        #endregion SETUP

        /*
        * Methods
        */
        #region METHODS

        protected override void Run()
        {
            // Through Observable.Start, ProcessMatches runs on UniRx's scheduler and
            // ObserveOnMainThread only brings the notification back; inline, the packet is queued
            // before the run callback.
            if (_useSeparateThread == true)
                Observable.Start(ProcessMatches).ObserveOnMainThread().Subscribe();
            else
                ProcessMatches();
        }

        private void ProcessMatches()
        {
            // The list returned by the provider is stored in the packet without filtering or
            // copying.
            List<IPackage> foundMatches = _coreProviderService.ActionMatches();

            CorePackagesPacket packet = new CorePackagesPacket();
            packet.PacketType = CoreProcessPacketType.ActionMatches;
            packet.Packages = foundMatches;

            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }

        #endregion METHODS
    }
}
