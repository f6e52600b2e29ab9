/*
 * Requests fill instructions from the core provider and queues them as a Fill packet on the core
 * process model's result queue, then sets the completion flag. An empty instruction list is
 * normalised to null before packing. As in the sibling tasks, Setup decides whether Run processes
 * inline or through UniRx off the calling thread.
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

// ------------------------------------
// ProcessFillPacketTask
// ------------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessFillPacketTask : GameTask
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

        public ProcessFillPacketTask(GameContext gameContext) : base(gameContext)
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
            // Inline, the packet is queued before the run callback fires; with the separate
            // thread, the provider call, enqueue and flag write run on UniRx's scheduler.
            if (_useSeparateThread == true)
                Observable.Start(ProcessFill).ObserveOnMainThread().Subscribe();
            else
                ProcessFill();
        }

        private void ProcessFill()
        {
            List<TrafficInstruction> instructions = _coreProviderService.Fill();

            // An empty list becomes null, so FillInstructions is null both when the provider
            // returned null and when it returned nothing; a list with one or more instructions
            // passes through as is.
            if (instructions != null && instructions.Count == 0)
                instructions = null;

            CoreFillPacket packet = new CoreFillPacket();
            packet.PacketType = CoreProcessPacketType.Fill;
            packet.FillInstructions = instructions;

            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }        

        #endregion METHODS        
    }
}
