/*
 * Asks the core provider for the list of possible match steps and queues it as a PossibleSteps
 * packet on the core process model's result queue. Setting the completion flag afterwards lets the
 * base task report completion. Setup selects inline or UniRx background processing for Run.
 */
using System;
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Objects.Core.Packet.Types;
using UniRx;

// --------------------------------------------
// ProcessPossibleStepsPacketTask
// --------------------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessPossibleStepsPacketTask : GameTask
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

        public ProcessPossibleStepsPacketTask(GameContext gameContext) : base(gameContext)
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
            // In the separate-thread case the provider call, the enqueue and the flag write all
            // run on UniRx's scheduler; the inline path completes them before Run returns.
            if (_useSeparateThread == true)
                Observable.Start(ProcessPossibleSteps).ObserveOnMainThread().Subscribe();
            else
                ProcessPossibleSteps();
        }

        private void ProcessPossibleSteps()
        {
            // The provider's list is packed as returned, so whatever the provider gives for no
            // steps reaches the packet unchanged.
            List<StepMatch> result = _coreProviderService.GetPossibleMatchSteps();

            CorePossibleStepsPacket packet = new CorePossibleStepsPacket();
            packet.PacketType = CoreProcessPacketType.PossibleSteps;
            packet.PossibleSteps = result;

            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }

        #endregion METHODS
    }
}
