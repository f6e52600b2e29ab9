/*
 * Gives a Dispatch for zero to four arguments; each brackets its loop with BeginDispatch and
 * EndDispatch from SignalBase, which keep listener slots in place while any dispatch runs.
 */
using System;

namespace Common.Tools.Signal.Impl
{
    /// <summary>
    /// Signal without arguments. See SignalBase for the order of calls.
    /// </summary>
    public class Signal : SignalBase<Action>
    {
        public void Dispatch()
        {
            // The count is taken once, so listeners added during the loop sit past it and wait for
            // the next dispatch; a listener that dispatches this signal again nests, raising the
            // depth so the inner EndDispatch leaves the slots for this loop.
            int count = BeginDispatch();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    Action listener = GetListener(i);
                    // A slot is null when RemoveListener ran during a dispatch: with three
                    // listeners where the first removes the third, count stays 3 and slot 2 is
                    // skipped.
                    if (listener != null)
                    {
                        listener();
                    }
                }
            }
            finally
            {
                // In finally so a throwing listener still lowers the depth; the rest of the
                // listeners are then not called, but the emptied slots are still compacted once no
                // dispatch runs.
                EndDispatch();
            }
        }
    }

    /// <summary>
    /// Signal with 1 argument.
    /// </summary>
    public class Signal<T1> : SignalBase<Action<T1>>
    {
        public void Dispatch(T1 arg1)
        {
            // Same bracket as the argument-free Dispatch; the arguments go unchanged to every
            // listener.
            int count = BeginDispatch();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    Action<T1> listener = GetListener(i);
                    if (listener != null)
                    {
                        listener(arg1);
                    }
                }
            }
            finally
            {
                EndDispatch();
            }
        }
    }

    /// <summary>
    /// Signal with 2 arguments.
    /// </summary>
    public class Signal<T1, T2> : SignalBase<Action<T1, T2>>
    {
        public void Dispatch(T1 arg1, T2 arg2)
        {
            int count = BeginDispatch();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    Action<T1, T2> listener = GetListener(i);
                    if (listener != null)
                    {
                        listener(arg1, arg2);
                    }
                }
            }
            finally
            {
                EndDispatch();
            }
        }
    }

    /// <summary>
    /// Signal with 3 arguments.
    /// </summary>
    public class Signal<T1, T2, T3> : SignalBase<Action<T1, T2, T3>>
    {
        public void Dispatch(T1 arg1, T2 arg2, T3 arg3)
        {
            int count = BeginDispatch();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    Action<T1, T2, T3> listener = GetListener(i);
                    if (listener != null)
                    {
                        listener(arg1, arg2, arg3);
                    }
                }
            }
            finally
            {
                EndDispatch();
            }
        }
    }

    /// <summary>
    /// Signal with 4 arguments.
    /// </summary>
    public class Signal<T1, T2, T3, T4> : SignalBase<Action<T1, T2, T3, T4>>
    {
        public void Dispatch(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            // Four-argument form of the same bracket; each argument is passed unchanged.
            int count = BeginDispatch();
            try
            {
                for (int i = 0; i < count; i++)
                {
                    Action<T1, T2, T3, T4> listener = GetListener(i);
                    if (listener != null)
                    {
                        listener(arg1, arg2, arg3, arg4);
                    }
                }
            }
            finally
            {
                EndDispatch();
            }
        }
    }
}
