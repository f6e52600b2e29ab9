/*
 * Collects the fireworks action packages from the core provider and places them on the core
 * process model's result queue as one ActionFireworks packet. Once the packet is queued, the
 * condition flag marks the task complete. Setup picks inline execution or UniRx background
 * execution for Run.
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
// ProcessFireworksPacketTask
// -------------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessFireworksPacketTask : GameTask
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

        public ProcessFireworksPacketTask(GameContext gameContext) : base(gameContext)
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
            // With the separate thread, only the notification returns to the main thread;
            // ProcessFireworks itself, including the enqueue and flag write, runs on UniRx's
            // scheduler, while the inline path finishes before Run returns.
            if (_useSeparateThread == true)
                Observable.Start(ProcessFireworks).ObserveOnMainThread().Subscribe();
            else
                ProcessFireworks();
        }

        private void ProcessFireworks()
        {
            // The provider's list goes into the packet as returned, with no empty-to-null change,
            // unlike the fill task.
            List<IPackage> fireworks = _coreProviderService.ActionFireworks();

            CorePackagesPacket packet = new CorePackagesPacket();
            packet.PacketType = CoreProcessPacketType.ActionFireworks;
            packet.Packages = fireworks;

            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }

        #endregion METHODS
    }
}
