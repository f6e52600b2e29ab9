/*
 * Asks the core provider for the booster action packages and queues them on the core process
 * model's result queue as a single packet tagged ActionBoosters. Setup chooses whether Run does
 * this inline or through UniRx on another scheduler. In both cases the completion flag is set only
 * after the packet has been enqueued.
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

// -------------------------------------
// ProcessBoostersPacketTask
// -------------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessBoostersPacketTask : GameTask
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

        public ProcessBoostersPacketTask(GameContext gameContext) : base(gameContext)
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
            // Observable.Start hands ProcessBoosters to UniRx's asynchronous scheduler, so the
            // provider call, the enqueue and the flag write happen there, and ObserveOnMainThread
            // only moves the notification; inline, the packet is queued before Run returns and
            // before the run callback.
            if (_useSeparateThread == true)
                Observable.Start(ProcessBoosters).ObserveOnMainThread().Subscribe();
            else
                ProcessBoosters();
        }

        private void ProcessBoosters()
        {
            List<IPackage> boosters = _coreProviderService.ActionBoosters();

            CorePackagesPacket packet = new CorePackagesPacket();
            packet.PacketType = CoreProcessPacketType.ActionBoosters;
            packet.Packages = boosters;

            // Readers of ResultPackets tell this result apart by PacketType, since each of these
            // processing tasks queues into the same model.
            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }

        #endregion METHODS
    }
}
