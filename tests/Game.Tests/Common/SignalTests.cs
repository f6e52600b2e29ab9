/*
 * Tests how Signal behaves when listeners change its listener list in the middle of a dispatch. A
 * listener removed during a dispatch is not called later in that dispatch. A listener added during
 * a dispatch is first called by the next one. A Dispatch nested inside a listener reaches the
 * remaining listeners without running a removed one again.
 */
using System.Collections.Generic;
using Common.Tools.Signal.Impl;
using Xunit;

namespace Game.Tests.Common
{
    public class SignalTests
    {
        [Fact]
        public void ListenersChangedDuringDispatchTakeEffectSafely()
        {
            var signal = new Signal<int>();
            var calls = new List<string>();
            System.Action<int> first = null;
            System.Action<int> second = null;
            System.Action<int> late = value => calls.Add("late" + value);

            // The first listener removes itself and the second, and adds a late one.
            first = value =>
            {
                calls.Add("first" + value);
                signal.RemoveListener(first);
                signal.RemoveListener(second);
                signal.AddListener(late);
            };
            second = value => calls.Add("second" + value);
            signal.AddListener(first);
            signal.AddListener(second);

            // Dispatch 1: first runs, removes itself and second, and adds late, so second is
            // skipped. Dispatch 2 reaches only late.
            signal.Dispatch(1);
            signal.Dispatch(2);

            Assert.Equal(new[] { "first1", "late2" }, calls);
        }

        [Fact]
        public void NestedDispatchReachesEachListenerOnce()
        {
            var signal = new Signal();
            int outer = 0;
            int inner = 0;
            System.Action once = null;
            once = () =>
            {
                outer++;
                signal.RemoveListener(once);
                // This re-enters Dispatch while the outer dispatch is still running.
                signal.Dispatch();
            };
            signal.AddListener(once);
            signal.AddListener(() => inner++);

            signal.Dispatch();

            // The once listener ran a single time, because it had removed itself before the nested
            // dispatch.
            Assert.Equal(1, outer);
            // The counter ran twice: once in the nested dispatch, and once more when the outer
            // dispatch reached it.
            Assert.Equal(2, inner);
        }
    }
}
