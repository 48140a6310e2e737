/*
 * Drives the sequential and parallel traversal helpers over the numbers 1 to 10 and checks stop
 * requests, counted ranges, per-part results and empty input. The sequential form runs its
 * callbacks before returning. The __遍历器 form returns a handle whose 等待 call blocks until the work
 * ends, so every parallel assertion comes after that call.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SharpChinese;
using Xunit;

namespace Talmerel.Tests.SharpChinese
{
    public class TraversalTests
    {
        private static readonly int[] 数据 = Enumerable.Range(1, 10).ToArray();

        [Fact]
        public void SequentialTraversalStopsRightAfterTheElementThatAsksToStop()
        {
            var 访问 = new List<int>();
            // The callback that sets the stop flag still finishes, and no element after 3 is
            // visited.
            遍历器<int>.遍历(数据).对每一个元素执行((n, 状态) => { 访问.Add(n); 状态.要求停止 = n == 3; });
            Assert.Equal(new[] { 1, 2, 3 }, 访问);
        }

        [Fact]
        public void CountedTraversalVisitsFromStartBelowEndByStepInBothForms()
        {
            var 访问 = new List<int>();
            // Indices start at 2, stay below 7 and step by 2, giving 2, 4 and 6; their elements
            // are 3, 5 and 7, so i*100+n gives 203, 405 and 607.
            遍历器<int>.计数遍历(数据).从(2).到(7).每隔(2).执行((i, n) => 访问.Add(i * 100 + n));
            Assert.Equal(new[] { 203, 405, 607 }, 访问);

            var 并行访问 = new ConcurrentBag<int>();
            __遍历器<int>.计数遍历(() => 数据).从(2).到(7).每隔(2).执行((i, n) => 并行访问.Add(i * 100 + n)).等待();
            // The bag has no order, so it is sorted before being compared with the sequential
            // result.
            Assert.Equal(new[] { 203, 405, 607 }, 并行访问.OrderBy(x => x));
        }

        [Fact]
        public void ParallelTraversalVisitsEachElementOnceAndWaitEndsAfterAll()
        {
            var 访问 = new ConcurrentBag<int>();
            __遍历器<int>.遍历(数据).对每一个元素执行(n => { Thread.Sleep(5); 访问.Add(n); }).等待();
            Assert.Equal(数据, 访问.OrderBy(x => x));
        }

        [Fact]
        public void ParallelStopRequestFromOnePartStopsEveryPart()
        {
            int 访问 = 0;
            __遍历器<int>.遍历(Enumerable.Range(0, 100000).ToArray())
                .对每一个元素执行((n, 状态) => { Interlocked.Increment(ref 访问); 状态.要求停止 = true; }).等待();
            // Every element asks to stop, so the count must be at least one but far below 100000;
            // the bound of 1000 leaves room for elements that other parts had already started.
            Assert.InRange(访问, 1, 1000);
        }

        [Fact]
        public void PerPartResultsAreCombinedBeforeTheWaitEnds()
        {
            var 部分和 = new List<int>();
            __遍历器<int>.遍历(数据).获取部分结果<int[]>((n, 和) => 和[0] += n, () => new int[1])
                .再对每个部分结果执行(和 => 部分和.Add(和[0])).等待();
            // Each part gets its own int[1] from the factory and adds its elements into it; at
            // least two parts ran, and their totals add up to 1+2+...+10 = 55, so each element was
            // counted once.
            Assert.True(部分和.Count >= 2);
            Assert.Equal(55, 部分和.Sum());
        }

        [Fact]
        public void ParallelTraversalOfNoCollectionEndsAtOnce()
        {
            bool 执行了 = false;
            // A factory returning null and an empty array both end at once, without calling the
            // element or result callbacks.
            __遍历器<int>.遍历(() => null).对每一个元素执行(n => 执行了 = true).等待();
            __遍历器<int>.遍历(new int[0]).获取部分结果<int[]>((n, 和) => 执行了 = true, () => new int[1])
                .再对每个部分结果执行(和 => 执行了 = true).等待();
            Assert.False(执行了);
        }
    }
}
