/*
 * Checks two collections. BetterList must shift later items down and clear the freed slot when
 * items are removed by index, by value or from the end. BiDictionary must keep each key on either
 * side paired with at most one key on the other.
 */
using Common.Tools.Collections.Dictionary;
using Common.Tools.Collections.List;
using Xunit;

namespace Game.Tests.Common
{
    public class CollectionTests
    {
        [Fact]
        public void BetterListRemovalKeepsOrder()
        {
            var list = new BetterList<string>();
            list.Add("a");
            list.Add("b");
            list.Add("c");
            list.Add("d");

            // From a, b, c, d: RemoveAt(1) returns b and leaves a, c, d. Remove("c") leaves a, d,
            // and Pop returns the last item, d.
            Assert.Equal("b", list.RemoveAt(1));
            Assert.True(list.Remove("c"));
            Assert.Equal("d", list.Pop());

            Assert.Equal(1, list.size);
            Assert.Equal("a", list[0]);
            // size drops to 1 while buffer keeps its length, so the slot just past the last item
            // must read null.
            Assert.Null(list.buffer[1]);
        }

        [Fact]
        public void BiDictionaryStaysOneToOne()
        {
            var bindings = new BiDictionary<int, int>();
            bindings.Add(1, 10);
            // The element 2 takes over the view 10: the old pair goes in both directions.
            bindings.Add(2, 10);

            int view;
            int element;
            // Adding (2, 10) dropped the pair (1, 10), so 1 no longer maps to anything.
            Assert.False(bindings.TryGetByFirst(1, out view));
            Assert.True(bindings.TryGetBySecond(10, out element));
            Assert.Equal(2, element);

            // Removing by the second key also drops its first key, so 2 is gone as well.
            Assert.True(bindings.TryRemoveBySecond(10));
            Assert.False(bindings.TryGetByFirst(2, out view));
        }
    }
}
