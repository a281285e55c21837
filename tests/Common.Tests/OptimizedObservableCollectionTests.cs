/*
 * Checks the range, switch and sort operations of OptimizedObservableCollection<int>. Observed
 * subscribes only after the collection is built, so the starting items raise no events, and it
 * records the Action of each CollectionChanged event that follows; the tests compare both the
 * items and that list.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Telvibex.Common;
using Xunit;
using static System.Collections.Specialized.NotifyCollectionChangedAction;

namespace Common.Tests
{
    public class OptimizedObservableCollectionTests
    {
        private static (OptimizedObservableCollection<int>, List<NotifyCollectionChangedAction>) Observed(params int[] items)
        {
            var collection = new OptimizedObservableCollection<int>(items);
            var actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (s, e) => actions.Add(e.Action);
            return (collection, actions);
        }

        [Fact]
        public void RangeOperations_ChangeTheItems_WithOneResetEach()
        {
            var (c, actions) = Observed(1, 2);

            c.AddRange(new[] { 3, 4, 5 });
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, c);
            // 9 is not in the collection, and the expected result shows it is skipped without
            // error.
            c.RemoveRange(new[] { 2, 4, 9 });
            Assert.Equal(new[] { 1, 3, 5 }, c);
            c.ReplaceWith(new[] { 7, 8 });
            Assert.Equal(new[] { 7, 8 }, c);

            // Three range calls give exactly three Reset events, with no per-item events, and
            // SuppressEvents is false again afterwards.
            Assert.Equal(new[] { Reset, Reset, Reset }, actions);
            Assert.False(c.SuppressEvents);
        }

        [Fact]
        public void SwitchTo_ReplacesChangedItems_AddsOrRemovesTheTail()
        {
            var (c, actions) = Observed(1, 2, 3, 4);

            // From 1,2,3,4 to 1,5,3: only index 1 differs, so one Replace; the list is one
            // shorter, so one Remove.
            c.SwitchTo(new[] { 1, 5, 3 });
            Assert.Equal(new[] { 1, 5, 3 }, c);
            // The first three items are equal and one is added, so the only event is a single Add.
            c.SwitchTo(new[] { 1, 5, 3, 6 });
            Assert.Equal(new[] { 1, 5, 3, 6 }, c);

            Assert.Equal(new[] { Replace, Remove, Add }, actions);
        }

        [Fact]
        public void Sort_OrdersAscendingOrDescending()
        {
            var (c, _) = Observed(2, 3, 1);

            // Sort is static; its third argument chooses ascending (true) or descending (false) by
            // the key selector.
            OptimizedObservableCollection<int>.Sort(c, x => x, true);
            Assert.Equal(new[] { 1, 2, 3 }, c);
            OptimizedObservableCollection<int>.Sort(c, x => x, false);
            Assert.Equal(new[] { 3, 2, 1 }, c);
        }
    }
}
