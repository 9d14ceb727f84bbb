using System.Collections.Generic;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Small helpers shared by the world, the block data and the weapons: rotations by a block's
    /// facing, safe list access, and what a ray hit can be damaged.
    /// </summary>
    public static class CUtility
    {
        #region rotations

        /// <summary>
        /// Shared identity, so blocks without a tilt need no Euler conversion.
        /// </summary>
        public static readonly Quaternion QuaternionIdentity = Quaternion.identity;

        /// <summary>
        /// Turns an offset from the block centre by the block's facing and tilt
        /// (SDirectionInfo.GetQuaternion): facing Right turns (0, 0, 0.5) into (0.5, 0, 0).
        /// </summary>
        public static Vector3 Rotate(float pX, float pY, float pZ, ref SDirectionInfo pDirection)
        {
            return pDirection.GetQuaternion() * new Vector3(pX, pY, pZ);
        }

        /// <summary>
        /// The centre pPosition plus the turned offset; the direction comes by value.
        /// </summary>
        public static Vector3 RotateWithOffset(Vector3 pPosition, float pX, float pY, float pZ, SDirectionInfo pDirection)
        {
            return pPosition + Rotate(pX, pY, pZ, ref pDirection);
        }

        /// <summary>
        /// Turns a whole-block offset (a part of a multi-block object) by the facing and rounds
        /// it back to whole blocks: facing Right turns (0, 0, 1) into (1, 0, 0).
        /// </summary>
        public static CPosition3 Rotate2(CPosition3 pOffset, ref SDirectionInfo pDirection)
        {
            Vector3 rotated = pDirection.GetQuaternion() * pOffset.ToVector3();
            return new CPosition3(Mathf.RoundToInt(rotated.x), Mathf.RoundToInt(rotated.y), Mathf.RoundToInt(rotated.z));
        }

        /// <summary>
        /// Turns a horizontal direction clockwise (seen from above) by pRotation, in the order
        /// Front, Right, Back, Left; Up and Down stay as they are.
        /// </summary>
        public static EDirection RotateEDirection(EDirection pDirection, ERotation pRotation)
        {
            if (pDirection == EDirection.Up || pDirection == EDirection.Down)
            {
                return pDirection;
            }

            int steps = (int)pRotation / 90;
            return (EDirection)(((int)pDirection + steps) % 4);
        }
        #endregion

        #region collections

        /// <summary>
        /// Pairs pKeys[i] with pValues[i] (a save keeps a dictionary as two lists). A repeated key
        /// keeps its last value; a missing list gives an empty dictionary.
        /// </summary>
        public static Dictionary<TKey, TValue> CreateDictionary<TKey, TValue>(List<TKey> pKeys, List<TValue> pValues, IEqualityComparer<TKey> pComparer)
        {
            var dictionary = new Dictionary<TKey, TValue>(pComparer);
            if (pKeys == null || pValues == null)
            {
                return dictionary;
            }

            int count = Mathf.Min(pKeys.Count, pValues.Count);
            for (int i = 0; i < count; i++)
            {
                dictionary[pKeys[i]] = pValues[i];
            }

            return dictionary;
        }

        /// <summary>
        /// The item at pIndex, or the default value when pIndex is outside the list.
        /// </summary>
        public static T SafeGet<T>(List<T> pList, int pIndex)
        {
            if (pIndex < 0 || pIndex >= pList.Count)
            {
                return default(T);
            }

            return pList[pIndex];
        }

        /// <summary>
        /// Sets the item at pIndex, first growing the list with default values when it is too
        /// short; a negative index is ignored.
        /// </summary>
        public static void SafeSet<T>(List<T> pList, int pIndex, T pValue)
        {
            if (pIndex < 0)
            {
                return;
            }

            while (pList.Count <= pIndex)
            {
                pList.Add(default(T));
            }

            pList[pIndex] = pValue;
        }

        /// <summary>
        /// The positions around pCenter up to pRange steps away (in x and y alike), the nearest
        /// ring first; pCenter itself is left out.
        /// </summary>
        public static IEnumerable<CPosition2> GetNearPositionsToRange(CPosition2 pCenter, int pRange)
        {
            for (int ring = 1; ring <= pRange; ring++)
            {
                for (int x = -ring; x <= ring; x++)
                {
                    for (int y = -ring; y <= ring; y++)
                    {
                        if (Mathf.Abs(x) == ring || Mathf.Abs(y) == ring)
                        {
                            yield return new CPosition2(pCenter.x + x, pCenter.y + y);
                        }
                    }
                }
            }
        }
        #endregion

        #region damage

        /// <summary>
        /// What a ray hit can be damaged: a hit on a chunk gives the block behind the hit face,
        /// any other hit the IDamageable on the collider's object or its parents. Both stay null
        /// when nothing damageable was hit.
        /// </summary>
        public static DamagedObjectInfo GetDamagedObjectInfo(ref RaycastHit pHit, CWorld pWorld)
        {
            DamagedObjectInfo info = new DamagedObjectInfo();
            if (pHit.collider == null)
            {
                return info;
            }

            if (pHit.collider.GetComponent<CChunk>() != null)
            {
                // Half a block back along the normal lies inside the block that was hit.
                CBlock block = pWorld.GetBlock((CPosition3)(pHit.point - pHit.normal * 0.5f), true);
                if (block != null)
                {
                    info.damageable = block;
                    info.damageHandler = block.damageHandler;
                }

                return info;
            }

            info.damageable = pHit.collider.GetComponentInParent<IDamageable>();
            if (info.damageable is CPlayerManager)
            {
                info.damageHandler = ((CPlayerManager)info.damageable).damageHandler;
            }
            else if (info.damageable is CNpcBase)
            {
                info.damageHandler = ((CNpcBase)info.damageable).damageHandler;
            }

            return info;
        }

        public static DamagedObjectInfo GetDamagedObjectInfo(RaycastHit pHit, CWorld pWorld)
        {
            return GetDamagedObjectInfo(ref pHit, pWorld);
        }
        #endregion
    }
}
