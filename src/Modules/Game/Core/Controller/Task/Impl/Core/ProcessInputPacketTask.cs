/*
 * Sends a stored input to the core provider and queues a packet that holds the provider's result
 * together with the input ids, coordinates and input type as they were given to Setup. Setup must
 * run before the task enters Running, because ProcessInput reads those fields. The arrays are
 * stored by reference, not copied, so the caller's arrays end up in the packet. Work runs inline
 * or through UniRx, as Setup chose, and ends by setting the completion flag.
 */
using System;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Objects.Core.Packet.Types;
using Modules.Game.Core.Data.Types.Enum.Input;
using UniRx;

// -------------------------------------
// ProcessInputPacketTask
// -------------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessInputPacketTask : GameTask
    {
        /*
        * Fields
        */
        #region FIELDS

        // setup
        private bool _useSeparateThread;
        /// <summary>
        /// Array references from Setup, passed on to the packet unchanged.
        /// </summary>
        private int[] _inputIds;
        private PVector2[] _inputCoords;
        private CoreInputType _inputType;

        #endregion FIELDS

        /*
        * Constructor
        */
        #region CONSTRUCTOR

        public ProcessInputPacketTask(GameContext gameContext) : base(gameContext)
        {
            // empty implementation
        }

        #endregion CONSTRUCTOR

        /*
        * Setup
        */
        #region SETUP

        public void Setup(bool useSeparateThread, int[] inputIds, PVector2[] inputCoords, CoreInputType inputType)
        {
            _useSeparateThread = useSeparateThread;

            _inputIds = inputIds;
            _inputCoords = inputCoords;
            _inputType = inputType;
        }

        #endregion SETUP

        /*
        * Methods
        */
        #region METHODS

        protected override void Run()
        {
            // Inline, the packet is queued before Run returns; otherwise ProcessInput, with its
            // provider call and enqueue, runs on UniRx's scheduler and only the notification comes
            // back to the main thread.
            if (_useSeparateThread == true)
                Observable.Start(ProcessInput).ObserveOnMainThread().Subscribe();
            else
                ProcessInput();
        }

        /// <summary>
        /// Drops the coordinate array reference, then lets the base reset timing, flags and
        /// callbacks.
        /// </summary>
        protected override void Release()
        {
            _inputCoords = null;

            base.Release();
        }

        private void ProcessInput()
        {
            // Only the coordinates reach the provider; the ids and input type skip it and are
            // copied into the packet for whoever reads the result.
            TypeInputResult result = _coreProviderService.Input(_inputCoords);

            CoreInputPacket packet = new CoreInputPacket();
            packet.PacketType = CoreProcessPacketType.Input;
            packet.InputIds = _inputIds;
            packet.InputCoords = _inputCoords;
            packet.InputType = _inputType;
            packet.InputResult = result;

            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }

        #endregion METHODS
    }
}
