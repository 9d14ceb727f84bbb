/*
 * Checks the helpers of CUtility. These rotate points and grid cells by a block's facing, rotate
 * facing directions, read and write lists past their end, pair two lists into a dictionary, and
 * list the columns around a point ring by ring. Expected values are worked by hand for a few
 * facings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Core
{
    public class UtilityTests : EngineTest
    {
        /// <summary>
        /// Float rotations carry rounding error, so vectors count as equal within a distance of
        /// 1e-4. The message shows both vectors when they differ.
        /// </summary>
        private static void Near(Vector3 pExpected, Vector3 pActual)
        {
            Assert.True((pExpected - pActual).magnitude < 1e-4f, pExpected + " != " + pActual);
        }

        [Fact]
        public void RotationsFollowTheBlockFacing()
        {
            var front = SDirectionInfo.defaultDirection;
            var right = new SDirectionInfo(EDirection.Right, ERotation.R0, ERotation.R0);
            var back = new SDirectionInfo(EDirection.Back, ERotation.R0, ERotation.R0);
            var left = new SDirectionInfo(EDirection.Left, ERotation.R0, ERotation.R0);
            var tilted = new SDirectionInfo(EDirection.Front, ERotation.R90, ERotation.R0);

            // The default facing leaves the point where it was.
            Near(new Vector3(0.5f, 0.5f, -0.5f), CUtility.Rotate(0.5f, 0.5f, -0.5f, ref front));
            // A point at +z turns to +x for Right, to -z for Back and to -x for Left. With R90 in
            // the second rotation argument it turns to -y.
            Near(new Vector3(0.5f, 0f, 0f), CUtility.Rotate(0f, 0f, 0.5f, ref right));
            Near(new Vector3(0f, 0f, -0.5f), CUtility.Rotate(0f, 0f, 0.5f, ref back));
            Near(new Vector3(-0.5f, 0f, 0f), CUtility.Rotate(0f, 0f, 0.5f, ref left));
            Near(new Vector3(0f, -0.5f, 0f), CUtility.Rotate(0f, 0f, 0.5f, ref tilted));
            // The point is rotated first and the offset added after: (0, 0, 0.5) facing Right
            // becomes (0.5, 0, 0), and adding (10, 2, 3) gives (10.5, 2, 3).
            Near(new Vector3(10.5f, 2f, 3f), CUtility.RotateWithOffset(new Vector3(10, 2, 3), 0f, 0f, 0.5f, right));

            // The integer version keeps the height: (0, 1, 1) facing Right becomes (1, 1, 0), and
            // (0, 0, 2) facing Left becomes (-2, 0, 0).
            Assert.Equal(new CPosition3(1, 1, 0), CUtility.Rotate2(new CPosition3(0, 1, 1), ref right));
            Assert.Equal(new CPosition3(-2, 0, 0), CUtility.Rotate2(new CPosition3(0, 0, 2), ref left));
            Assert.Equal(new CPosition3(0, 1, 1), CUtility.Rotate2(new CPosition3(0, 1, 1), ref front));

            // Each R90 step goes Front, Right, Back, Left. So Right turned by R180 is Left and
            // turned by R270 is Front. Up is not changed by this rotation.
            Assert.Equal(EDirection.Right, CUtility.RotateEDirection(EDirection.Front, ERotation.R90));
            Assert.Equal(EDirection.Left, CUtility.RotateEDirection(EDirection.Right, ERotation.R180));
            Assert.Equal(EDirection.Back, CUtility.RotateEDirection(EDirection.Right, ERotation.R90));
            Assert.Equal(EDirection.Front, CUtility.RotateEDirection(EDirection.Right, ERotation.R270));
            Assert.Equal(EDirection.Up, CUtility.RotateEDirection(EDirection.Up, ERotation.R180));
        }

        [Fact]
        public void SafeGetReadsDefaultPastTheEndAndSafeSetGrows()
        {
            var statuses = new List<GeneratorStatus>();
            // Writing index 2 on an empty list grows it to three entries, and the two new ones
            // hold NotGenerated.
            CUtility.SafeSet(statuses, 2, GeneratorStatus.Generated);
            Assert.Equal(new[] { GeneratorStatus.NotGenerated, GeneratorStatus.NotGenerated, GeneratorStatus.Generated }, statuses);
            // An index already in range is replaced, and the list does not grow.
            CUtility.SafeSet(statuses, 0, GeneratorStatus.NeedsToGenerate);
            Assert.Equal(3, statuses.Count);
            Assert.Equal(GeneratorStatus.NeedsToGenerate, CUtility.SafeGet(statuses, 0));
            // Indexes past either end read NotGenerated instead of throwing.
            Assert.Equal(GeneratorStatus.NotGenerated, CUtility.SafeGet(statuses, 7));
            Assert.Equal(GeneratorStatus.NotGenerated, CUtility.SafeGet(statuses, -1));
        }

        [Fact]
        public void CreateDictionaryPairsTheListsByIndex()
        {
            // The keys list is one longer than the values list. Only the first two keys get a
            // value, and the third is dropped. Null lists give an empty dictionary.
            var doors = CUtility.CreateDictionary(
                new List<CPosition3> { new CPosition3(1, 2, 3), new CPosition3(4, 5, 6), new CPosition3(7, 8, 9) },
                new List<bool> { true, false },
                new CPosition3Comparer());
            Assert.Equal(2, doors.Count);
            Assert.True(doors[new CPosition3(1, 2, 3)]);
            Assert.False(doors[new CPosition3(4, 5, 6)]);
            Assert.Empty(CUtility.CreateDictionary<CPosition3, bool>(null, null, new CPosition3Comparer()));
        }

        [Fact]
        public void NearPositionsComeRingByRing()
        {
            // Range 2 covers the 5 by 5 square around (10, 20), less the centre: 25 - 1 = 24. The
            // first 8 entries are the ring at distance 1. The outer 16 follow, among them the
            // corner (12, 18).
            var near = CUtility.GetNearPositionsToRange(new CPosition2(10, 20), 2).ToList();
            Assert.Equal(24, near.Count);
            Assert.DoesNotContain(new CPosition2(10, 20), near);
            Assert.All(near.Take(8), p => Assert.True(Mathf.Abs(p.x - 10) <= 1 && Mathf.Abs(p.y - 20) <= 1));
            Assert.Contains(new CPosition2(12, 18), near);
        }
    }
}
