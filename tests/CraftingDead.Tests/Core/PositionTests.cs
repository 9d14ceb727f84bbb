/*
 * Checks the value semantics of the integer grid positions: arithmetic with the direction
 * constants, equality inside lists, sets and comparer-keyed dictionaries, and how float vectors
 * become grid cells. CPosition3 holds x, y and z. CPosition2 holds a column. The last test ties
 * the float-to-cell conversion to the chunk lookup of CWorld.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Core
{
    public class PositionTests : EngineTest
    {
        [Fact]
        public void Position3ArithmeticAndConstants()
        {
            var p = new CPosition3(4, -7, 12);
            Assert.Equal(new CPosition3(5, -7, 12), p + CPosition3.right);
            Assert.Equal(new CPosition3(4, -8, 12), p + CPosition3.down);
            Assert.Equal(new CPosition3(4, -7, 11), p + CPosition3.back);
            Assert.Equal(new CPosition3(3, -7, 13), p - CPosition3.right + CPosition3.forward);
            Assert.Equal(new CPosition3(40, -70, 120), p * 10);
            // The expected (0, 0, 1) shows that division truncates toward zero: 4 / 10 and -7 / 10
            // both give 0, and 12 / 10 gives 1. The Vector3 cast further down floors instead.
            Assert.Equal(new CPosition3(0, 0, 1), p / 10);
            Assert.Equal(CPosition3.zero, CPosition3.up + CPosition3.down);
            // The column keeps x and z and drops the height: (4, -7, 12) becomes (4, 12).
            Assert.Equal(new CPosition2(4, 12), p.ToPosition2());
            Assert.Equal(new Vector3(4, -7, 12), p.ToVector3());

            // A struct: a changed copy leaves the original alone.
            var copy = p;
            copy.y++;
            Assert.Equal(-7, p.y);
        }

        [Fact]
        public void Position3EqualsByValueInListsSetsAndKeys()
        {
            var a = new CPosition3(1, 2, 3);
            var b = new CPosition3 { x = 1, y = 2, z = 3 };
            Assert.True(a == b);
            Assert.False(a != b);
            Assert.True(a != new CPosition3(1, 2, 4));
            Assert.True(a.Equals((object)b));
            Assert.Contains(b, new List<CPosition3> { a });
            Assert.Single(new HashSet<CPosition3> { a, b });
            // Both dictionaries are built with the explicit comparers. The lookups must find a key
            // built another way, or a key built again from the same numbers.
            var map = new Dictionary<CPosition3, int>(new CPosition3Comparer()) { [a] = 1 };
            Assert.True(map.ContainsKey(b));
            var columns = new Dictionary<CPosition2, int>(new CPosition2Comparer()) { [new CPosition2(3, 4)] = 1 };
            Assert.True(columns.ContainsKey(new CPosition2(3, 4)));
            // Swapped coordinates must not match, so (3, 4) and (4, 3) are different columns.
            Assert.False(columns.ContainsKey(new CPosition2(4, 3)));
        }

        [Fact]
        public void Vector3FloorsIntoTheSameChunkAsTheWorld()
        {
            // The cast floors each component: -0.5 becomes -1, 2.9 becomes 2 and 3.0 stays 3.
            Assert.Equal(new CPosition3(-1, 2, 3), (CPosition3)new Vector3(-0.5f, 2.9f, 3f));
            // The constructor floors too: -9.01 gives -10 and 9.99 gives 9.
            Assert.Equal(new CPosition3(-10, 0, 9), new CPosition3(new Vector3(-9.01f, 0.2f, 9.99f)));
            foreach (var v in new[] { new Vector3(-0.1f, 9.9f, 10f), new Vector3(19.5f, -10.5f, -0.5f) })
            {
                // The chunk found from the float vector and the chunk found from its floored cell
                // must agree. Negative fractions such as -0.1 or -10.5 test this, where truncation
                // would pick a different cell than flooring.
                Assert.Equal(CWorld.GetClosestChunkPosition(v), CWorld.GetClosestChunkPosition((CPosition3)v));
            }
        }
    }
}
