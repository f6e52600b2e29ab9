/*
 * Unity component that owns the AppContext on the same GameObject. It starts that context once
 * Unity's Start has run and the context has finished initializing. Awake subscribes to the
 * context's Initialized event, and InitializeContext passes settings through. The context start is
 * wrapped by two optional caller-set callbacks, and Release, also run from OnDestroy, tears
 * everything down.
 */
namespace Modules.App.Context
{
    using UnityEngine;
    using Modules.App.Preloader;

    /// <summary>
    /// App root.
    /// </summary>
    public class AppRoot : MonoBehaviour
    {
        #region Fields

        private AppContext _appContext;

        private bool _isAppStarted;

        private bool _isContextInitialized;

        /// <summary>
        /// Set true in Start. When the context reports initialized, it is started at once only if
        /// this flag is set.
        /// </summary>
        private bool _isContextAutoStart;

        private System.Action _contextStartingCallback;

        private System.Action _contextStartedCallback;

        #endregion // Fields

        #region Methods

        #region Public

        /// <summary>
        /// Only one callback is kept; a later call replaces the earlier one, and null clears it.
        /// </summary>
        public void SetContextStarting(System.Action contextStartingCallback)
        {
            _contextStartingCallback = contextStartingCallback;
        }

        public void SetContextStarted(System.Action contextStartedCallback)
        {
            _contextStartedCallback = contextStartedCallback;
        }

        #endregion // Public

        void Awake()
        {
            // Requires an AppContext component on this GameObject. Subscribing in Awake puts the
            // handler in place before any InitializeContext call.
            _appContext = GetComponent<AppContext>();

            _appContext.Initialized += AppContext_Initialized;
        }

        /// <summary>
        /// Marking the app started here means InitializeContext calls made before Start are
        /// dropped.
        /// </summary>
        void Start()
        {
            Application.targetFrameRate = 60;
            _isContextAutoStart = true;
            _isAppStarted = true;
        }

        void OnDestroy()
        {
            Release();
        }

        #region Public

        public void InitializeContext(AppSettings appSettings)
        {
            // Calls before Start return without error, and the settings passed are lost.
            if (_isAppStarted == false)
            {
                return;
            }

            _appContext.Initialize(this, appSettings);
        }

        public void Release()
        {
            StopAllCoroutines();

            _contextStartingCallback = null;
            _contextStartedCallback = null;

            if (_appContext != null)
            {
                _appContext.Initialized -= AppContext_Initialized;
                _appContext.Release();
            }
            _appContext = null;

            _isAppStarted = false;
            _isContextInitialized = false;
        }

        #endregion // Methods

        #region Protected

        /// <summary>
        /// Both flags must be set. Then it runs the starting callback, the context start and the
        /// started callback, in that order.
        /// </summary>
        void TryStartContext()
        {
            if (_isAppStarted == false ||
                _isContextInitialized == false)
            {
                return;
            }

            OnContextStarting();
            _appContext.StartContext();
            OnContextStarted();
        }

        void AppContext_Initialized()
        {
            // Recorded so TryStartContext can pass once Start has also run.
            _isContextInitialized = true;

            if (_isContextAutoStart == true)
            {
                TryStartContext();
            }
        }

        void OnContextStarting()
        {
            if (_contextStartingCallback != null)
            {
                _contextStartingCallback();
            }
        }

        void OnContextStarted()
        {
            if (_contextStartedCallback != null)
            {
                _contextStartedCallback();
            }
        }

        #endregion // Methods
        #endregion // Methods
    }
}
