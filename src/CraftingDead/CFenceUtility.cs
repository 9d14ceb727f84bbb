/*
 * Keeps fence blocks joined to their neighbours when a fence is placed or removed.
 * ComputeFenceDirection checks the four horizontal neighbours in the order right, left, front,
 * back. For each neighbouring Fence01 block, ActualizeFence moves its model one step up or down
 * the chain NoSide, OneSide, TwoSide or TwoSide90, ThreeSide, FourSide, turns it, and flags its
 * chunk for update. Only after all neighbours are handled does a placed fence get its own
 * direction, chosen from which neighbours are fences. Models and directions are changed in place
 * on the neighbouring CBlock objects.
 */
namespace CraftingDead {
    using UnityEngine;
    using SolvoTix;

    public static class CFenceUtility {
        /// <summary>
        /// Returns how many of the four neighbours are fences. On placement, two neighbours at a
        /// right angle return 5 instead of 2, which separates a corner from a straight run.
        /// pDirection is written only on placement. For example, fences to the right and front give
        /// direction Right and return 5, while right and left give Left and return 2. With no fence
        /// neighbours or all four, the direction is left as passed in.
        /// </summary>
        public static int ComputeFenceDirection(CWorld pWorld, CPosition3 pPos, ref SDirectionInfo pDirection, bool pIsRemoving) {
            int amount = 0;
            bool changedRight = false;
            bool changedLeft = false;
            bool changedFront = false;
            bool changedBack = false;

            // Each call also rewires that neighbour, so all four checks must run even after a hit;
            // the flags record which sides joined.
            if (ActualizeFence(pWorld, pPos + CPosition3.right, EDirection.Right, pIsRemoving)) {
                changedRight = true;
                amount++;
            }

            if (ActualizeFence(pWorld, pPos + CPosition3.left, EDirection.Left, pIsRemoving)) {
                changedLeft = true;
                amount++;
            }

            if (ActualizeFence(pWorld, pPos + CPosition3.forward, EDirection.Front, pIsRemoving)) {
                changedFront = true;
                amount++;
            }

            if (ActualizeFence(pWorld, pPos + CPosition3.back, EDirection.Back, pIsRemoving)) {
                changedBack = true;
                amount++;
            }

            // zaistime spravny smer plotu - toto sa bude vzdy dat zmenit podla spravneho 3D modelu plotu
            if (!pIsRemoving) {
                switch (amount) {
                    // With one neighbour, the direction points toward that fence.
                    case 1:
                        if (changedRight) {
                            pDirection.blockDirection = EDirection.Right;
                        } else if (changedLeft) {
                            pDirection.blockDirection = EDirection.Left;
                        } else if (changedFront) {
                            pDirection.blockDirection = EDirection.Front;
                        } else {
                            pDirection.blockDirection = EDirection.Back;
                        }
                        break;
                    // Straight pairs keep the count of 2 (right with left gives Left, front with
                    // back gives Back); corner pairs return 5 immediately.
                    case 2:
                        if (changedRight && changedFront) {
                            pDirection.blockDirection = EDirection.Right;
                            return 5;
                        } else if (changedRight && changedLeft) {
                            pDirection.blockDirection = EDirection.Left;
                        } else if (changedRight && changedBack) {
                            pDirection.blockDirection = EDirection.Back;
                            return 5;
                        } else if (changedFront && changedLeft) {
                            pDirection.blockDirection = EDirection.Front;
                            return 5;
                        } else if (changedFront && changedBack) {
                            pDirection.blockDirection = EDirection.Back;
                        } else if (changedLeft && changedBack) {
                            pDirection.blockDirection = EDirection.Left;
                            return 5;
                        }
                        break;
                    // For example, right, left and front give Right, and right, back and front
                    // give Back.
                    case 3:
                        if (changedRight && changedLeft && changedFront) {
                            pDirection.blockDirection = EDirection.Right;
                        } else if (changedRight && changedLeft && changedBack) {
                            pDirection.blockDirection = EDirection.Left;
                        } else if (changedRight && changedBack && changedFront) {
                            pDirection.blockDirection = EDirection.Back;
                        } else if (changedLeft && changedBack && changedFront) {
                            pDirection.blockDirection = EDirection.Front;
                        }
                        break;
                }
            }

            return amount;
        }

        /// <summary>
        /// Looks at the block at pPos, which lies on side pChangedBlock of the changed spot. If it
        /// is a Fence01, picks its next model, turns it, stores the model and marks its chunk, then
        /// returns true; any other block returns false. The cast to CObjectFenceData requires that
        /// every Fence01 block carries that data type.
        /// </summary>
        static bool ActualizeFence(CWorld pWorld, CPosition3 pPos, EDirection pChangedBlock, bool pIsRemoving) {
            CBlock block = pWorld.GetBlock(pPos, true);
            if (block != null && block.type == EBlockType.Fence01) {
                var fenceData = (CObjectFenceData)block.blockData;
                CGameObjectComponent fenceObject;

                // On placement, a neighbour gaining its first join faces back toward the new
                // fence: a neighbour on the Right turns Left, on the Back turns Front, and so on.
                // Models with more joins change direction only in the listed cases and otherwise
                // keep their current direction.
                if (!pIsRemoving) {
                    fenceObject = GetFenceObjectAdd(block, fenceData, pChangedBlock);

                    switch (pChangedBlock) {
                        case EDirection.Right:
                            if (fenceObject == fenceData.OneSide) {
                                block.directions.blockDirection = EDirection.Left;
                            } else {
                                switch (block.directions.blockDirection) {
                                    case EDirection.Back:
                                        // A neighbour facing Back that becomes ThreeSide probes
                                        // one step along +z from itself: a fence there gives
                                        // Front, no fence gives Left.
                                        if (fenceData.ThreeSide == fenceObject) {
                                            CBlock neighbour = pWorld.GetBlock(pPos + new CPosition3(0, 0, 1), true);
                                            if (neighbour != null && neighbour.type == EBlockType.Fence01) {
                                                block.directions.blockDirection = EDirection.Front;
                                            } else {
                                                block.directions.blockDirection = EDirection.Left;
                                            }
                                        } else {
                                            block.directions.blockDirection = EDirection.Left;
                                        }
                                        break;

                                    case EDirection.Right:
                                        if (fenceData.ThreeSide == fenceObject) {
                                            block.directions.blockDirection = EDirection.Right;
                                        } else {
                                            block.directions.blockDirection = EDirection.Left;
                                        }

                                        break;
                                }
                            }
                            break;
                        case EDirection.Back:
                            if (fenceObject == fenceData.OneSide) {
                                block.directions.blockDirection = EDirection.Front;
                            } else {

                                switch (block.directions.blockDirection) {
                                    case EDirection.Left:
                                        if (fenceData.ThreeSide == fenceObject) {
                                            CBlock neighbour = pWorld.GetBlock(pPos + new CPosition3(1, 0, 0), true);
                                            if (neighbour != null && neighbour.type == EBlockType.Fence01) {
                                                block.directions.blockDirection = EDirection.Right;
                                            } else {
                                                block.directions.blockDirection = EDirection.Front;
                                            }
                                        } else {
                                            block.directions.blockDirection = EDirection.Front;
                                        }
                                        break;
                                }
                            }

                            break;
                        case EDirection.Left:
                            if (fenceObject == fenceData.OneSide) {
                                block.directions.blockDirection = EDirection.Right;
                            } else {


                                switch (block.directions.blockDirection) {
                                    case EDirection.Front:
                                        if (fenceData.ThreeSide == fenceObject) {
                                            CBlock neighbour = pWorld.GetBlock(pPos + new CPosition3(-1, 0, 0), true);
                                            if (neighbour != null && neighbour.type == EBlockType.Fence01) {
                                                block.directions.blockDirection = EDirection.Right;
                                            } else {
                                                block.directions.blockDirection = EDirection.Back;
                                            }
                                        } else {
                                            block.directions.blockDirection = EDirection.Right;
                                        }
                                        break;

                                }
                            }
                            break;
                        case EDirection.Front:
                            if (fenceObject == fenceData.OneSide) {
                                block.directions.blockDirection = EDirection.Back;
                            } else {
                                switch (block.directions.blockDirection) {
                                    // On the Front side, a non-OneSide neighbour facing Right
                                    // turns Back, whichever model it received.
                                    case EDirection.Right:
                                        block.directions.blockDirection = EDirection.Back;
                                        break;
                                }
                            }
                            break;
                    }

                } else {
                    // On removal the model steps down first. ComputeDirAndModelSub then picks the
                    // direction and may change a TwoSide result to TwoSide90. Each case passes the
                    // offset to probe and six candidate directions.
                    fenceObject = GetFenceObjectSub(block, fenceData);
                    switch (pChangedBlock) {
                        case EDirection.Right:
                            // The Right case probes +z from the neighbour, and +x after the axis
                            // swap.
                            ComputeDirAndModelSub(pWorld, ref pPos, ref fenceObject, ref fenceData, ref block, new CPosition3(0, 0, 1), EDirection.Right, EDirection.Back, EDirection.Back, EDirection.Back, EDirection.Front, EDirection.Right);
                            break;
                        case EDirection.Front:
                            ComputeDirAndModelSub(pWorld, ref pPos, ref fenceObject, ref fenceData, ref block, new CPosition3(1, 0, 0), EDirection.Right, EDirection.Front, EDirection.Right, EDirection.Right, EDirection.Right, EDirection.Front);
                            break;
                        case EDirection.Left:
                            ComputeDirAndModelSub(pWorld, ref pPos, ref fenceObject, ref fenceData, ref block, new CPosition3(0, 0, -1), EDirection.Left, EDirection.Front, EDirection.Back, EDirection.Front, EDirection.Back, EDirection.Left);
                            break;
                        case EDirection.Back:
                            ComputeDirAndModelSub(pWorld, ref pPos, ref fenceObject, ref fenceData, ref block, new CPosition3(-1, 0, 0), EDirection.Left, EDirection.Back, EDirection.Right, EDirection.Left, EDirection.Left, EDirection.Back);
                            break;
                    }
                }

                // Assigned only after the direction logic, so ComputeDirAndModelSub still sees the
                // old model in block.gameObjectComponent.
                block.gameObjectComponent = fenceObject;
                // Looks up the chunk by pPos, the neighbour's own position, so the neighbour's
                // chunk is the one rebuilt even when it differs from the chunk of the changed
                // spot.
                pWorld.GetChunkByWorldPosition(pPos).UpdateNext();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses the removal direction from both the new model (pNewMesh) and the old one
        /// (pBlock.gameObjectComponent). If the old model was ThreeSide and the new one TwoSide, it
        /// checks the probe with x and z swapped. A fence there turns the result into TwoSide90,
        /// facing pD1 if pPos + pControlSides is also a fence, otherwise pD2. Without that fence,
        /// the straight model faces pD3, and any other non-OneSide result faces pD4. A new OneSide
        /// coming from TwoSide90 faces pD5, or pD5 turned 180 degrees when no fence is at pPos +
        /// pControlSides; one coming from a straight TwoSide faces pD7.
        /// </summary>
        static void ComputeDirAndModelSub(CWorld pWorld, ref CPosition3 pPos, ref CGameObjectComponent pNewMesh, ref CObjectFenceData pBlockData, ref CBlock pBlock, CPosition3 pControlSides, EDirection pD1, EDirection pD2, EDirection pD3, EDirection pD4, EDirection pD5, EDirection pD7) {
            if (pNewMesh != pBlockData.OneSide) {
                if (pBlock.gameObjectComponent == pBlockData.ThreeSide) {
                    // Swapping x and z turns the probe through a right angle; in the Right case
                    // (0, 0, 1) becomes (1, 0, 0).
                    CBlock block = pWorld.GetBlock(pPos + new CPosition3(pControlSides.z, pControlSides.y, pControlSides.x), true);
                    if (block != null && block.type == EBlockType.Fence01) {
                        block = pWorld.GetBlock(pPos + pControlSides, true);
                        if (block != null && block.type == EBlockType.Fence01) {
                            pBlock.directions.blockDirection = pD1;
                        } else {
                            pBlock.directions.blockDirection = pD2;
                        }
                        pNewMesh = pBlockData.TwoSide90;
                    } else {
                        pBlock.directions.blockDirection = pD3;
                    }
                } else {
                    pBlock.directions.blockDirection = pD4;
                }
            } else if (pBlock.gameObjectComponent == pBlockData.TwoSide90) {
                CBlock block = pWorld.GetBlock(pPos + pControlSides, true);
                if (block != null && block.type == EBlockType.Fence01) {
                    pBlock.directions.blockDirection = pD5;
                } else {
                    pBlock.directions.blockDirection = CUtility.RotateEDirection(pD5, ERotation.R180);
                }
            } else {
                pBlock.directions.blockDirection = pD7;
            }
        }

        /// <summary>
        /// Adding a join moves the model one step up: NoSide becomes OneSide, either two-side model
        /// becomes ThreeSide, and ThreeSide becomes FourSide. From OneSide, the axis of the new
        /// join decides. A join on the same axis as the current direction gives straight TwoSide; a
        /// join across it gives TwoSide90, so Front facing plus a Left join gives TwoSide90.
        /// </summary>
        static CGameObjectComponent GetFenceObjectAdd(CBlock pBlock, CObjectFenceData pBlockData, EDirection pChangedBlock) {
            if (pBlock.gameObjectComponent == pBlockData.NoSide) {
                return pBlockData.OneSide;
            } else if (pBlock.gameObjectComponent == pBlockData.OneSide) {
                switch (pBlock.directions.blockDirection) {
                    case EDirection.Front:
                    case EDirection.Back:
                        switch (pChangedBlock) {
                            case EDirection.Front:
                            case EDirection.Back:
                                return pBlockData.TwoSide;
                            case EDirection.Left:
                            case EDirection.Right:
                                return pBlockData.TwoSide90;
                        }
                        break;
                    case EDirection.Left:
                    case EDirection.Right:
                        switch (pChangedBlock) {
                            case EDirection.Front:
                            case EDirection.Back:
                                return pBlockData.TwoSide90;
                            case EDirection.Left:
                            case EDirection.Right:
                                return pBlockData.TwoSide;
                        }
                        break;
                }
            }

            // Also reached by a OneSide block whose direction is not one of the four horizontal
            // ones; such a block matches none of the branches below.
            if (pBlock.gameObjectComponent == pBlockData.TwoSide || pBlock.gameObjectComponent == pBlockData.TwoSide90) {
                return pBlockData.ThreeSide;
            } else if (pBlock.gameObjectComponent == pBlockData.ThreeSide) {
                return pBlockData.FourSide;
            } else {
                CDebug.LogWarning("Model plotu souseda je nestandardni - pridani plotu");
                return pBlockData.NoSide;
            }
        }

        /// <summary>
        /// Removing a join moves the model one step down. Both two-side models go to OneSide, and
        /// ThreeSide always gives straight TwoSide, which ComputeDirAndModelSub may change to
        /// TwoSide90. NoSide and unknown models log a warning and give NoSide.
        /// </summary>
        static CGameObjectComponent GetFenceObjectSub(CBlock pBlock, CObjectFenceData pBlockData) {
            if (pBlock.gameObjectComponent == pBlockData.OneSide) {
                return pBlockData.NoSide;
            } else if (pBlock.gameObjectComponent == pBlockData.TwoSide || pBlock.gameObjectComponent == pBlockData.TwoSide90) {
                return pBlockData.OneSide;
            } else if (pBlock.gameObjectComponent == pBlockData.ThreeSide) {
                return pBlockData.TwoSide;
            } else if (pBlock.gameObjectComponent == pBlockData.FourSide) {
                return pBlockData.ThreeSide;
            } else {
                CDebug.LogWarning("Model plotu souseda je nestandardni, odebirani plotu");
                return pBlockData.NoSide;
            }
        }
    }
}
