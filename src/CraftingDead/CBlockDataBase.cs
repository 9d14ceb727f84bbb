/*
 * Describes one block type: its health, collider flags, alpha and range, its textures fetched
 * lazily from the game's sprite cache, and the UV corners of its tiles in a texture atlas where
 * each tile is a sixteenth of UV space on a side. Subclasses supply three things: the tile for
 * each face through TexturePosition, the atlas rectangles through texRect and spriteRect, and the
 * geometry by overriding the FaceData methods that append to a CMeshData. The UV helpers here turn
 * one tile position into whole, half, quarter or triangular UV sets for those faces. SetType fills
 * type and derives category; the texture error messages print that type.
 */
namespace CraftingDead {
    using SolvoTix;
    using UnityEngine;

    /// <summary>
    /// Instances come only from subclasses, since the class is abstract and its constructor
    /// protected; each must implement texRect, spriteRect and TexturePosition.
    /// </summary>
    public abstract class CBlockDataBase {
        public EBlockType type;
        public EBlockCategory category;

        /// <summary>
        /// Stored as a short, so health can be at most 32767.
        /// </summary>
        public short maxHealth;

        public bool hasEmptySpaces;
        /// <summary>
        /// Defaults to true, as does the matching parameter of SBlockInfo's constructor.
        /// </summary>
        public bool hasSameColliderGeometry = true;

        public bool hasBoxCollider;
        public bool hasMeshCollider;

        public bool containsAlpha;
        public bool rebuildable;

        /// <summary>
        /// Defaults to 9, the same value as SBlockInfo's default for pRange.
        /// </summary>
        public float range = 9;

        /// <summary>
        /// Cache for texture; null means either not fetched yet or the last fetch threw.
        /// </summary>
        protected Texture _texture = null;

        protected Texture _textureIcon = null;
        protected Sprite _sprite = null;

        protected CBlockDataBase() { }

        protected abstract Rect texRect { get; }
        protected abstract Rect spriteRect { get; }

        /// <summary>
        /// On first read, asks the sprite cache for texRect with the second argument false and
        /// keeps the result. If the call throws, the message is logged with the block type and null
        /// is returned. Because the field stays null, the next read tries again.
        /// </summary>
        public Texture texture {
            get {
                if(_texture == null) {
                    try {
                        _texture = CGameController.Instance.spriteCache.GetTexture(texRect, false);
                    } catch(System.Exception e) {
                        CDebug.LogError(type + " ma zle definovanu texturu (" + e.Message + ")");
                    }
                }

                return _texture;
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as texture but asks for spriteRect with the second argument
        /// true, so icon and texture come from different rectangles.
        /// </summary>
        public Texture textureIcon {
            get {
                if(_textureIcon == null) {
                    try {
                        _textureIcon = CGameController.Instance.spriteCache.GetTexture(spriteRect, true);
                    } catch(System.Exception e) {
                        CDebug.LogError(type + " ma zle definovanu texturu icon (" + e.Message + ")");
                    }
                }

                return _textureIcon;
            }
        }

        /// <summary>
        /// Built lazily from spriteRect, the same rectangle textureIcon uses. A failure is logged,
        /// null is returned, and the next read retries.
        /// </summary>
        public Sprite sprite {
            get {
                if(_sprite == null) {
                    try {
                        _sprite = CGameController.Instance.spriteCache.GetSprite(spriteRect);
                    } catch(System.Exception e) {
                        CDebug.LogError(type + " ma zle definovany sprite (" + e.Message + ")");
                    }
                }

                return _sprite;
            }
        }

        /// <summary>
        /// Drops all three cached objects, so the next read of texture, textureIcon or sprite asks
        /// the sprite cache again.
        /// </summary>
        public void ClearCache() {
            _texture = null;
            _textureIcon = null;
            _sprite = null;
        }

        /// <summary>
        /// Derives category from CConfigBlocks at the same moment the type is set, keeping the two
        /// in step; assigning type directly would leave category unchanged.
        /// </summary>
        public void SetType(EBlockType pType) {
            type = pType;
            category = CConfigBlocks.GetBlockCategory(pType);
        }

        /// <summary>
        /// Per-face hooks for the mesh builder. Each default body adds nothing, so any face a
        /// subclass does not override produces no geometry.
        /// </summary>
        public virtual void FaceDataUp(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataDown(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataNorth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataSouth(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataEast(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataWest(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }

        /// <summary>
        /// Diagonal faces, empty by default like the axis faces above.
        /// </summary>
        public virtual void FaceDataLeftFrontDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataLeftBackDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataRightFrontDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }
        public virtual void FaceDataRightBackDiagonal(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders, float light) { }

        /// <summary>
        /// Collider-only counterparts that take no light value; they add nothing unless overridden.
        /// </summary>
        public virtual void FaceDataUpCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders) { }
        public virtual void FaceDataDownCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders) { }
        public virtual void FaceDataNorthCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders) { }
        public virtual void FaceDataSouthCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders) { }
        public virtual void FaceDataEastCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders) { }
        public virtual void FaceDataWestCollider(Vector3 pos, CMeshData pMeshData, ref SDirectionInfo pDirections, bool pGenerateColliders) { }

        /// <summary>
        /// Returns the tile column and row in the atlas for the face pointing in pDirection; every
        /// UV helper below starts from this tile.
        /// </summary>
        protected abstract CPosition2 TexturePosition(EDirection pDirection);

        /// <summary>
        /// Corners come in the order bottom-left, top-left, top-right, bottom-right, each tile
        /// 0.0625 wide. Tile (3, 2) gives x 0.1875 and y 0.125, so the corners are (0.1875, 0.125),
        /// (0.1875, 0.1875), (0.25, 0.1875) and (0.25, 0.125).
        /// </summary>
        public virtual void FaceUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4) {
            CPosition2 tilePos = TexturePosition(pDirection);
            float x = (0.0625f * tilePos.x);
            float y = (0.0625f * tilePos.y);

            pUV1 = new Vector2() { x = x, y = y };
            pUV2 = new Vector2() { x = x, y = y + 0.0625f };
            pUV3 = new Vector2() { x = x + 0.0625f, y = y + 0.0625f };
            pUV4 = new Vector2() { x = x + 0.0625f, y = y };
        }

        /// <summary>
        /// Three corners of half the tile, cut along its diagonal, for the ramp's triangular
        /// sides. The corner with the right angle sits on the left (pRightAngleLeft) or right
        /// side of the tile, at its bottom (pRightAngleBottom) or top; the corners come as right
        /// angle, its horizontal neighbour, its vertical neighbour, or in the reverse order
        /// (pReverse). Tile (0, 0) with (false, true, false) gives (0.0625, 0), (0, 0),
        /// (0.0625, 0.0625).
        /// </summary>
        public void FaceTriangleUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, bool pRightAngleLeft, bool pRightAngleBottom, bool pReverse) {
            CPosition2 tilePos = TexturePosition(pDirection);
            float x = (0.0625f * tilePos.x);
            float y = (0.0625f * tilePos.y);

            float cornerX = pRightAngleLeft ? x : x + 0.0625f;
            float cornerY = pRightAngleBottom ? y : y + 0.0625f;
            Vector2 rightAngle = new Vector2() { x = cornerX, y = cornerY };
            Vector2 horizontal = new Vector2() { x = pRightAngleLeft ? x + 0.0625f : x, y = cornerY };
            Vector2 vertical = new Vector2() { x = cornerX, y = pRightAngleBottom ? y + 0.0625f : y };

            // pReverse swaps only the first and third corners; the horizontal neighbour stays in
            // the middle, so the triangle's corner order is reversed.
            pUV1 = pReverse ? vertical : rightAngle;
            pUV2 = horizontal;
            pUV3 = pReverse ? rightAngle : vertical;
        }

        /// <summary>
        /// The left or right half of the tile (full height, half width), corners in the order of
        /// FaceUVs. The stair lays it on faces half a block wide or half a block high, keeping the
        /// texture's scale.
        /// </summary>
        public void FaceHalfHorizontalUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4, bool pRightHalf) {
            CPosition2 tilePos = TexturePosition(pDirection);
            // 0.03125 is half a tile. The right half of tile (3, 2) runs from x 0.21875 to 0.25.
            float x = (0.0625f * tilePos.x) + (pRightHalf ? 0.03125f : 0f);
            float y = (0.0625f * tilePos.y);

            pUV1 = new Vector2() { x = x, y = y };
            pUV2 = new Vector2() { x = x, y = y + 0.0625f };
            pUV3 = new Vector2() { x = x + 0.03125f, y = y + 0.0625f };
            pUV4 = new Vector2() { x = x + 0.03125f, y = y };
        }

        /// <summary>
        /// The lower or upper half of the tile (full width, half height), corners in the order
        /// of FaceUVs.
        /// </summary>
        public void FaceHalfVerticalUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4, bool pLowerHalf) {
            CPosition2 tilePos = TexturePosition(pDirection);
            float x = (0.0625f * tilePos.x);
            // The lower half keeps the tile's bottom edge; the upper half starts 0.03125 higher.
            // For tile (3, 2) the upper half spans y 0.15625 to 0.1875.
            float y = (0.0625f * tilePos.y) + (pLowerHalf ? 0f : 0.03125f);

            pUV1 = new Vector2() { x = x, y = y };
            pUV2 = new Vector2() { x = x, y = y + 0.03125f };
            pUV3 = new Vector2() { x = x + 0.0625f, y = y + 0.03125f };
            pUV4 = new Vector2() { x = x + 0.0625f, y = y };
        }

        /// <summary>
        /// One quarter of the tile: its right or left half, lower or upper half; corners in the
        /// order of FaceUVs.
        /// </summary>
        public void FaceQuarterUVs(EDirection pDirection, out Vector2 pUV1, out Vector2 pUV2, out Vector2 pUV3, out Vector2 pUV4, bool pRightHalf, bool pLowerHalf) {
            CPosition2 tilePos = TexturePosition(pDirection);
            float x = (0.0625f * tilePos.x) + (pRightHalf ? 0.03125f : 0f);
            // Tile (0, 0) with the right half and the upper half gives x 0.03125 to 0.0625 and y
            // 0.03125 to 0.0625.
            float y = (0.0625f * tilePos.y) + (pLowerHalf ? 0f : 0.03125f);

            pUV1 = new Vector2() { x = x, y = y };
            pUV2 = new Vector2() { x = x, y = y + 0.03125f };
            pUV3 = new Vector2() { x = x + 0.03125f, y = y + 0.03125f };
            pUV4 = new Vector2() { x = x + 0.03125f, y = y };
        }

        /// <summary>
        /// Value type: each fluent setter changes the struct it is called on and returns a copy, so a
        /// call on a variable changes the variable too.
        /// </summary>
        public struct SBlockInfo {
            public short maxHealth;

            public bool hasBoxCollider;
            public bool hasMeshCollider;
            public bool hasSameColliderGeometry;
            public bool transparent;
            public bool rebuildable;
            public bool containsAlpha;

            public float range;

            /// <summary>
            /// Only health and the mesh-collider flag are required. The other defaults match the
            /// outer class's initialisers where it has them (hasSameColliderGeometry true, range 9)
            /// and are false otherwise.
            /// </summary>
            public SBlockInfo(short pMaxHealth, bool pHasMeshCollider, bool pHasSameColliderGeometry = true, bool pHasBoxCollider = false, bool pTransparent = false, bool pRebuildable = false, float pRange = 9f, bool pContainsAlpha = false) {
                this.maxHealth = pMaxHealth;

                this.hasMeshCollider = pHasMeshCollider;
                this.hasSameColliderGeometry = pHasSameColliderGeometry;
                this.hasBoxCollider = pHasBoxCollider;
                this.transparent = pTransparent;
                this.rebuildable = pRebuildable;
                this.containsAlpha = pContainsAlpha;

                this.range = pRange;
            }

            /// <summary>
            /// Each setter writes one field and returns this. For example, new SBlockInfo(100,
            /// true).Health(50).Range(4f) yields health 50 and range 4 with the other constructor
            /// values kept.
            /// </summary>
            public SBlockInfo Health(short pMaxHealth) {
                maxHealth = pMaxHealth;
                return this;
            }

            public SBlockInfo HasMeshCollider(bool pHasMeshCollider) {
                hasMeshCollider = pHasMeshCollider;
                return this;
            }

            public SBlockInfo HasSameColliderGeometry(bool pHasSameColliderGeometryCollider) {
                hasSameColliderGeometry = pHasSameColliderGeometryCollider;
                return this;
            }

            public SBlockInfo HasBoxCollider(bool pHasBoxCollider) {
                hasBoxCollider = pHasBoxCollider;
                return this;
            }

            public SBlockInfo Transparent(bool pTransparent) {
                transparent = pTransparent;
                return this;
            }

            public SBlockInfo Range(float pRange) {
                range = pRange;
                return this;
            }

            public SBlockInfo ContainsAlpha(bool pContainsAlpha) {
                containsAlpha = pContainsAlpha;
                return this;
            }
        }
    }
}
