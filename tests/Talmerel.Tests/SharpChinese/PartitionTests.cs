/*
 * Checks how SharpChinese splits work into parts. 集合划分器 cuts a collection into fixed parts of a
 * given element type, while 动态索引生成器 hands out stepped indices from a range through parts that can
 * take work from one another. Both refuse a split into one part and give null when there is
 * nothing to split.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SharpChinese;
using Xunit;

namespace Talmerel.Tests.SharpChinese
{
    public class PartitionTests
    {
        [Fact]
        public void CollectionPartitionerGivesTheRemainderToTheLastPart()
        {
            var 部份 = 集合划分器.把(Enumerable.Range(1, 10).ToArray()).分成(3).部份<int>();
            // 10 items in 3 parts: each part gets 10 / 3 = 3 and the last also takes the remainder
            // of 1, so it has 4.
            Assert.Equal(new[] { "1,2,3", "4,5,6", "7,8,9,10" }, 部份.Select(p => string.Join(",", p)));

            // Not an array: elements that are not T are dropped first.
            部份 = 集合划分器.把(new ArrayList { 1, "x", 2, 3, 4.0, 4 }).分成(2).部份<int>();
            // "x" and 4.0 (a double) are not int, so 1, 2, 3, 4 remain, split 2 and 2.
            Assert.Equal(new[] { "1,2", "3,4" }, 部份.Select(p => string.Join(",", p)));
        }

        [Fact]
        public void PartitionersRefuseOnePartAndGiveNullForNothing()
        {
            Assert.ThrowsAny<Exception>(() => 集合划分器.把(new[] { 1, 2 }).分成(1).部份<int>());
            Assert.ThrowsAny<Exception>(() => 动态索引生成器.按条件(0, 10, 1).分成(1).部份());
            Assert.Null(集合划分器.把(new int[0]).分成(2).部份<int>());
            Assert.Null(集合划分器.把(new List<int>()).分成(2).部份<int>());
            // A range from 5 to 5 holds no index, so there are no parts.
            Assert.Null(动态索引生成器.按条件(5, 5, 1).分成(2).部份());
        }

        [Fact]
        public void DynamicIndexPartsTogetherGiveEachSteppedIndexOnceAndAnIdlePartTakesWork()
        {
            // From 0 up to 20 in steps of 2 gives ten indices, 0 to 18, over two parts.
            var 索引段 = 动态索引生成器.按条件(0, 20, 2).分成(2).部份();
            var 第一部分 = new List<int>();
            int i;
            while (索引段[0].下一个索引(out i)) { 第一部分.Add(i); }
            // When a part has no index left, 下一个索引 returns false and sets i to -1.
            Assert.Equal(-1, i);
            var 第二部分 = new List<int>();
            while (索引段[1].下一个索引(out i)) { 第二部分.Add(i); }

            // Drained alone, the first part went on into the second part's range.
            Assert.Contains(第一部分, n => n >= 10);
            // Together the parts give each index exactly once, whichever part took it.
            Assert.Equal(Enumerable.Range(0, 10).Select(n => n * 2), 第一部分.Concat(第二部分).OrderBy(n => n));
        }
    }
}
