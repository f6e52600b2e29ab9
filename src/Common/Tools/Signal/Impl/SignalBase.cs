using System.Collections.Generic;

namespace Common.Tools.Signal.Impl
{
    /// <summary>
    /// Listener list shared by the Signal classes. A dispatch calls the listeners that were there
    /// when it began, in the order they were added. A listener removed during a dispatch is not
    /// called afterwards, and one added during a dispatch waits for the next one.
    /// </summary>
    public abstract class SignalBase<TListener> where TListener : class
    {
        #region Fields

        private readonly List<TListener> _listeners = new List<TListener>();

        private int _dispatchDepth;
        private bool _hasRemovedListeners;

        #endregion

        #region API methods

        /// <summary>
        /// The same listener added twice is called twice.
        /// </summary>
        public void AddListener(TListener listener)
        {
            if (listener == null)
            {
                return;
            }

            _listeners.Add(listener);
        }

        /// <summary>
        /// Removes one occurrence of the listener; an unknown listener is ignored.
        /// </summary>
        public void RemoveListener(TListener listener)
        {
            int index = _listeners.IndexOf(listener);
            if (index < 0)
            {
                return;
            }

            if (_dispatchDepth > 0)
            {
                // The slot is emptied, not removed, so the running dispatch keeps its indices.
                _listeners[index] = null;
                _hasRemovedListeners = true;
            }
            else
            {
                _listeners.RemoveAt(index);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the number of listeners this dispatch may call.
        /// </summary>
        protected int BeginDispatch()
        {
            _dispatchDepth++;
            return _listeners.Count;
        }

        /// <summary>
        /// Null when the listener at this index was removed during the dispatch.
        /// </summary>
        protected TListener GetListener(int index)
        {
            return _listeners[index];
        }

        protected void EndDispatch()
        {
            _dispatchDepth--;
            if (_dispatchDepth == 0 && _hasRemovedListeners)
            {
                _listeners.RemoveAll(listener => listener == null);
                _hasRemovedListeners = false;
            }
        }

        #endregion
    }
}
