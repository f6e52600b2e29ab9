/*
 * Defines the lifecycle that tasks share: an identifiable, updatable object that is configured
 * through setters, started, ticked and then stopped. Each state change is announced twice, first
 * through an injected signal and then through an optional per-task callback. Start resets timing,
 * fires the initialize callback, moves to Started and can tick once. Update forwards to
 * TickUpdate, which subclasses fill in. Stop moves to Stopped, and optionally on to Completed,
 * then fires the release callback, and Release puts setup and callbacks back to the constructor
 * defaults. Subclasses report completion through a flag.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Context.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Service.Heartbeat;



// =========================================
// TaskBase
// =========================================

namespace Modules.Game.Core.Controller.Task.Base
{
    public abstract class TaskBase : ContextInjectBase, IIdentifiableEntity, IUpdatableEntity
    {
        /*
        * Fields
        */
        #region FIELDS

        protected int _id;
        /// <summary>
        /// Stored by their setters and exposed read-only; Release leaves _id, _label, _marker and
        /// _timestamp untouched, so they keep their values after a stop.
        /// </summary>
        protected int _label;
        protected int _marker;
        protected long _timestamp;
        /// <summary>
        /// In this class _state is written only through ChangeState, so every change also runs
        /// StateChanged.
        /// </summary>
        protected TaskState _state;

        /// <summary>
        /// _startTime is the HeartbeatService.Time read in Initialize; _elapsedTime grows only
        /// through TickEnter and is zeroed by both Initialize and Release.
        /// </summary>
        protected float _startTime;
        protected float _elapsedTime;

        // setup
        protected float _delay;
        /// <summary>
        /// The constructor sets these defaults and Release restores them: ticking on start is on
        /// and permanence is off.
        /// </summary>
        protected bool _tickOnStart;
        protected bool _isPermanent;

        // callbacks
        protected TaskCallback _startCallback;
        /// <summary>
        /// Each callback receives this task and is skipped when null; Release nulls all six, but
        /// only after the release callback has run.
        /// </summary>
        protected TaskCallback _runCallback;
        protected TaskCallback _stopCallback;
        protected TaskCallback _initializeCallback;
        protected TaskCallback _completeCallback;
        protected TaskCallback _releaseCallback;

        // check
        protected bool _conditionComplete;

        #endregion FIELDS

        /*
        * Constructor
        */
        #region CONSTRUCTOR

        protected TaskBase(GameContext gameContext) : base(gameContext)
        {
            _tickOnStart = true;
            _isPermanent = false;
        }

        #endregion CONSTRUCTOR

        /*
        * Get / Set
        */
        #region GET / SET

        public int Id { get { return _id; } }
        public int Label { get { return _label; } }
        public int Marker { get { return _marker; } }
        public long Timestamp { get { return _timestamp; } }
        public TaskState State { get { return _state; } }
        public float Delay { get { return _delay; } }
        public bool TickOnStart { get { return _tickOnStart; } }
        public bool IsPermanent { get { return _isPermanent; } }

        #endregion GET / SET

        /*
        * Setup
        */
        #region SETUP

        public void SetId(int id)
        {
            _id = id;
        }

        public void SetLabel(int label)
        {
            _label = label;
        }

        public void SetMarker(int marker)
        {
            _marker = marker;
        }

        public void SetTimestamp(long timestamp)
        {
            _timestamp = timestamp;
        }

        public virtual void SetDelay(float delay)
        {
            _delay = delay;
        }

        public virtual void SetTickOnStart(bool tickOnStart)
        {
            _tickOnStart = tickOnStart;
        }

        public virtual void SetPermanent(bool isPermanent)
        {
            _isPermanent = isPermanent;
        }

        public void SetOnStart(TaskCallback callback)
        {
            _startCallback = callback;
        }

        public void SetOnRun(TaskCallback callback)
        {
            _runCallback = callback;
        }

        public void SetOnStop(TaskCallback callback)
        {
            _stopCallback = callback;
        }

        public void SetOnInitialize(TaskCallback callback)
        {
            _initializeCallback = callback;
        }

        public void SetOnComplete(TaskCallback callback)
        {
            _completeCallback = callback;
        }

        public void SetOnRelease(TaskCallback callback)
        {
            _releaseCallback = callback;
        }

        #endregion SETUP

        /*
        * Methods
        */
        #region METHODS

        public virtual void Start()
        {
            // Initialize runs before the initialize callback, so the callback already sees State
            // None, zero elapsed time and a fresh start time.
            Initialize();
            OnInitialize();

            // Entering Started dispatches the starting signal, then the start callback.
            ChangeState(TaskState.Started);

            // TickUpdate is empty here; because _tickOnStart defaults to true, a subclass's tick
            // logic runs once right away instead of waiting for the first Update.
            if (_tickOnStart)
                TickUpdate();
        }

        public virtual void Stop(bool complete)
        {
            // A second Stop, or a Stop after completion, returns before any signal, callback or
            // reset, so the release callback fires once per stop; a task in None or Started is
            // stopped normally.
            if (_state == TaskState.Stopped || _state == TaskState.Completed)
                return;

            ChangeState(TaskState.Stopped);

            // Stop(true) passes through Stopped first, so the stopping signal and stop callback
            // run before Complete and the complete callback; Stop(false) leaves the state at
            // Stopped.
            if (complete)
                ChangeState(TaskState.Completed);

            // The release callback must run before Release, because Release nulls _releaseCallback
            // along with the other callbacks.
            OnRelease();
            Release();
        }

        /// <summary>
        /// Per-frame entry point; all frame work goes through TickUpdate, and the late and fixed
        /// updates do nothing in this class.
        /// </summary>
        public void Update()
        {
            TickUpdate();
        }

        public void LateUpdate()
        {
            // empty implementation
        }

        public void FixedUpdate()
        {
            // empty implementation
        }

        /// <summary>
        /// By default completion is just the condition flag, which subclasses set once their work
        /// is done.
        /// </summary>
        protected virtual bool CheckCompletion()
        {
            bool complete = CheckConditionCompletion();
            return complete;
        }

        protected virtual bool CheckConditionCompletion()
        {
            return _conditionComplete;
        }

        protected virtual void Initialize()
        {
            // None has no case in StateChanged, so this reset raises no signal or callback.
            ChangeState(TaskState.None);

            _elapsedTime = 0f;
            _startTime = HeartbeatService.Time;
        }

        protected virtual void Run()
        {
            // empty implementation            
        }

        protected virtual void Complete()
        {
            // empty implementation
        }

        /// <summary>
        /// Restores every setup field and callback to the constructor defaults and clears the
        /// completion flag; State stays at Stopped or Completed.
        /// </summary>
        protected virtual void Release()
        {
            _startTime = 0;
            _elapsedTime = 0;
            _delay = 0;
            _tickOnStart = true;
            _isPermanent = false;

            _startCallback = null;
            _runCallback = null;
            _stopCallback = null;
            _initializeCallback = null;
            _completeCallback = null;
            _releaseCallback = null;

            _conditionComplete = false;
        }

        protected virtual void TickUpdate()
        {
            // empty implementation
        }

        protected virtual void TickEnter(float deltaTime)
        {
            // Adds each frame's time; for example, starting at 0 with deltas of 0.016 and 0.017
            // gives 0.033.
            _elapsedTime += deltaTime;
        }

        protected virtual void ChangeState(TaskState state)
        {
            // The state is stored before StateChanged runs, so listeners and callbacks that read
            // State see the new value.
            _state = state;
            StateChanged(state);
        }

        protected virtual void StateChanged(TaskState state)
        {
            switch (state)
            {
                case TaskState.Started:
                    _taskStartingSignal.Dispatch(this); // MVCS event
                    OnStart();
                    break;

                // Nothing in this class enters Running; Run and the run callback fire only when a
                // subclass calls ChangeState(TaskState.Running), and Run executes first.
                case TaskState.Running:
                    _taskRunningSignal.Dispatch(this); // MVCS event
                    Run();
                    OnRun();
                    break;

                case TaskState.Stopped:
                    _taskStoppingSignal.Dispatch(this); // MVCS event
                    OnStop();
                    break;

                // Complete runs before the complete callback, so subclass work in Complete is
                // finished before observers are told.
                case TaskState.Completed:
                    _taskCompletingSignal.Dispatch(this); // MVCS event
                    Complete();
                    OnComplete();
                    break;
            }
        }

        protected void OnStart()
        {
            if (_startCallback != null)
                _startCallback(this);
        }

        protected void OnRun()
        {
            if (_runCallback != null)
                _runCallback(this);
        }

        protected void OnStop()
        {
            if (_stopCallback != null)
                _stopCallback(this);
        }

        protected void OnComplete()
        {
            if (_completeCallback != null)
                _completeCallback(this);
        }

        protected void OnInitialize()
        {
            if (_initializeCallback != null)
                _initializeCallback(this);
        }

        protected void OnRelease()
        {
            if (_releaseCallback != null)
                _releaseCallback(this);
        }

        #endregion METHODS
    }
}
