using System.Collections.Concurrent;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Core
{
    ///////////////////////////////////////////////////////////////////////
    /// CoreProcessModel holds the packets the rules engine hands back
    public class CoreProcessModel : ModelBase
    {
        #region Private Fields
        /// <summary>
        /// The process tasks may run the core on a worker thread, so the results go through a
        /// concurrent queue that the core manager drains on the main thread.
        /// </summary>
        private ConcurrentQueue<CoreProcessPacket> _resultPackets;

        // The last packet of each kind handled by the core manager
        private CoreFillPacket          _fillPacket;
        private CoreInputPacket         _inputPacket;
        private CorePackagesPacket      _packagesPacket;
        private CorePossibleStepsPacket _possibleStepsPacket;
        private CoreShufflePacket       _shufflePacket;
        #endregion

        #region Constructor
        public CoreProcessModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public ConcurrentQueue<CoreProcessPacket> ResultPackets {
            get {
                return _resultPackets;
            }
        }

        public CoreFillPacket FillPacket {
            get {
                return _fillPacket;
            }
            set {
                _fillPacket = value;
            }
        }

        public CoreInputPacket InputPacket {
            get {
                return _inputPacket;
            }
            set {
                _inputPacket = value;
            }
        }

        public CorePackagesPacket PackagesPacket {
            get {
                return _packagesPacket;
            }
            set {
                _packagesPacket = value;
            }
        }

        public CorePossibleStepsPacket PossibleStepsPacket {
            get {
                return _possibleStepsPacket;
            }
            set {
                _possibleStepsPacket = value;
            }
        }

        public CoreShufflePacket ShufflePacket {
            get {
                return _shufflePacket;
            }
            set {
                _shufflePacket = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            Release();

            _resultPackets = new ConcurrentQueue<CoreProcessPacket>();
        }

        ////////////////
        public override void Reset() {
            // Packets of a previous round are dropped, whether handled or still queued.
            CoreProcessPacket packet;
            if(_resultPackets != null) { while(_resultPackets.TryDequeue(out packet)) { } }

            _fillPacket          = null;
            _inputPacket         = null;
            _packagesPacket      = null;
            _possibleStepsPacket = null;
            _shufflePacket       = null;
        }

        /////////////////
        public override void Release() {
            Reset();

            _resultPackets = null;
        }
        #endregion
        #endregion
    }
}
