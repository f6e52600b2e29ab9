// Stand-in for UniRx: Observable.Start hands on to System.Reactive (NuGet); ObserveOnMainThread delivers on the engine stand-in's frame loop.
using System;
using System.Threading;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>Runs the action on a pool thread; the result is one Unit, then completion.</summary>
        public static IObservable<System.Reactive.Unit> Start(Action action)
        {
            return System.Reactive.Linq.Observable.Start(action);
        }

        /// <summary>Hands the notifications to the main thread, which delivers them during the next frame's Update.</summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return System.Reactive.Linq.Observable.ObserveOn(source, MainThreadContext.Instance);
        }

        private sealed class MainThreadContext : SynchronizationContext
        {
            internal static readonly MainThreadContext Instance = new MainThreadContext();

            public override void Post(SendOrPostCallback d, object state)
            {
                Engine.Post(() => d(state));
            }
        }
    }
}
