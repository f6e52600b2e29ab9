/*
 * Has the core provider shuffle, then queues a Shuffle packet with the returned elements and a
 * flag telling whether the shuffle is possible, and marks the task complete. The flag is derived
 * from the provider's target level state after the shuffle. Setup decides whether Run works inline
 * or through UniRx on another scheduler.
 */
using System;
using System.Collections.Generic;
using m3core.v3.game.api;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Objects.Core.Packet.Types;
using UniRx;

// --------------------------------
// ProcessShufflePacketTask
// --------------------------------

namespace Modules.Game.Core.Controller.Task.Impl.Core
{
    public class ProcessShufflePacketTask : GameTask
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

        public ProcessShufflePacketTask(GameContext gameContext) : base(gameContext)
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
            // With the separate thread, ProcessShuffle runs on UniRx's scheduler and only the
            // notification returns to the main thread; inline, the packet is queued before the run
            // callback.
            if (_useSeparateThread == true)
                Observable.Start(ProcessShuffle).ObserveOnMainThread().Subscribe();
            else
                ProcessShuffle();
        }

        private void ProcessShuffle()
        {
            List<GElement> shuffleElements = _coreProviderService.Shuffle();
            // The target state is read after Shuffle has run, so it reflects the provider as it
            // stands after the shuffle.
            LevelState levelState = _coreProviderService.GetTargetState();
            // Every level state except NO_MORE_MOVES counts as a possible shuffle; for example, a
            // returned NO_MORE_MOVES makes IsPossibleShuffle false even though the shuffle
            // elements are still packed.
            bool isPossibleShuffle = levelState != LevelState.NO_MORE_MOVES;

            CoreShufflePacket packet = new CoreShufflePacket();
            packet.PacketType = CoreProcessPacketType.Shuffle;
            packet.ShuffleElements = shuffleElements;
            packet.IsPossibleShuffle = isPossibleShuffle;

            _coreProcessModel.ResultPackets.Enqueue(packet);

            _conditionComplete = true;
        }

        #endregion METHODS        
    }
}
