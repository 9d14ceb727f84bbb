using System.Linq;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The player's hand and camera: what is held, how a held block is turned, and the weapon
    /// actions the weapon models' animations call. While Fire1 is held the block under the
    /// crosshair takes hits until it breaks into the inventory; Fire2 opens or closes a door,
    /// opens a chest, eats the held food or places the held block on the face looked at.
    /// </summary>
    public class CHandPicker : CMonoBehaviour
    {
        #region fields
        public CInfoPlayerManager InfoPlayerManager;

        [SerializeField, Tooltip("Povinne. Sip, ktery luk vystreli")]
        private CGameObjectArrow arrowPrefab;

        [SerializeField, Tooltip("Sila vystreleneho sipu")]
        private float arrowForce = 30f;

        /// <summary>
        /// How far the hand reaches: blocks, doors and the sword's hit.
        /// </summary>
        private const float C_REACH = 5f;

        /// <summary>
        /// Seconds between two hits on the block being broken.
        /// </summary>
        private const float C_HIT_TIME = 0.1f;

        /// <summary>
        /// What the hand's ray meets: the terrain and the object models (default layer).
        /// </summary>
        private const int C_MASK = LayerMasks.Chunk | 1;

        /// <summary>
        /// The arrows shot; once all are out, the oldest is shot again.
        /// </summary>
        private readonly CGameObjectArrow[] arrows = new CGameObjectArrow[10];
        private int nextArrow;

        private CPlayerManager player;
        private CWorld world;
        private CHandItemController itemController;
        private CharacterController body;
        private DamageSource damageSource;
        private SDirectionInfo direction = SDirectionInfo.defaultDirection;
        private float breakTime;
        private bool used;
        private bool damageEnabled;
        private bool bowLoaded = true;
        #endregion

        public EBlockType HandedBlock { get; private set; }

        #region methods
        private void Awake()
        {
            player = CGameController.Instance.playerManager;
            world = CGameController.Instance.world;
            itemController = CGameController.Instance.handItemController;
            body = player.GetComponent<CharacterController>();
            damageSource = new DamageSource(player.transform, player);
        }

        private void Update()
        {
            bool breaking = CrossPlatformInputManager.GetButton("Fire1");
            bool use = CrossPlatformInputManager.GetButton("Fire2");
            // The hand rests while the game is paused, a menu holds the player or he is dead.
            if (CGameController.Instance.paused || !CGameController.Instance.firstPersonController.enabledMove || player.dead)
            {
                breaking = use = false;
            }
            itemController.SetAttack(breaking);

            RaycastHit hit = default(RaycastHit);
            CBlock block = breaking || (use && !used) ? Target(out hit) : null;
            breakTime = block != null && breaking ? breakTime + Time.deltaTime : 0f;
            if (breakTime >= C_HIT_TIME)
            {
                breakTime -= C_HIT_TIME;
                // Outside survival a block breaks at the first hit.
                if (block.GetDamage(CConfigWeapons.GetWeaponInfo(HandedBlock).CreateDamageInfo(damageSource), world.GameMode != CCraftingDead.EGameMode.SurvivalMode))
                {
                    player.AddItem(block.type);
                }
            }

            if (use && !used)
            {
                Use(block, hit);
            }
            used = use;
        }

        /// <summary>
        /// The block under the crosshair within reach and the ray's hit on it; an open door,
        /// a plant or an egg, which let the ray through, count too.
        /// </summary>
        private CBlock Target(out RaycastHit pHit)
        {
            bool hit = Physics.Raycast(new Ray(transform.position, transform.forward), out pHit, C_REACH, C_MASK, QueryTriggerInteraction.Ignore);
            for (float distance = 0f; distance < (hit ? pHit.distance : C_REACH); distance += 0.1f)
            {
                CBlock block = world.GetBlock((CPosition3)(transform.position + transform.forward * distance));
                if (block != null && (world.IsDoorOpen(block.globalPosition) || (!block.blockData.hasMeshCollider && CConfigBlocks.GetBlockCategory(block.type) != EBlockCategory.Block)))
                {
                    return block;
                }
            }
            return hit ? world.GetBlock((CPosition3)(pHit.point - pHit.normal * 0.5f)) : null;
        }

        private void Use(CBlock pBlock, RaycastHit pHit)
        {
            int food = CConfigBlocks.GetFoodData(HandedBlock);
            if (pBlock != null && world.doorStateMap.ContainsKey(pBlock.globalPosition))
            {
                world.InverseDoorOpen(pBlock.globalPosition);
                pBlock.chunk.UpdateNext();
            }
            else if (pBlock != null && pBlock.type == EBlockType.Chest)
            {
                world.currentChest = world.GetChest(pBlock.globalPosition);
                CGameController.Instance.chestMenu.ToogleMenu();
            }
            else if (food > 0)
            {
                player.UpdateFood(food);
                player.RemoveItem(HandedBlock);
            }
            else if (pBlock != null && (CConfigBlocks.GetBlockCategory(HandedBlock) & (EBlockCategory.Block | EBlockCategory.Object | EBlockCategory.Plant)) != 0)
            {
                // On the face looked at, in no cell where the player stands; an object's other cells
                // (turned as CWorld turns them) must be empty, as the player's placing overwrites.
                CPosition3 cell = (CPosition3)(pHit.point + pHit.normal * 0.5f);
                SDirectionInfo turn = new SDirectionInfo(direction.blockDirection, direction.textureDirection, ERotation.R0, ERotation.R0);
                CPosition3[] cells = ((CConfigBlocks.GetBlockData(HandedBlock) as CObjectBlockData)?.blockPositions ?? new CPosition3[1]).Select(p => cell + CUtility.Rotate2(p, ref turn)).ToArray();
                if (cells.All(c => (c == cells[0] || world.GetBlock(c) == null)
                        && !new Bounds(c.ToVector3() + Vector3.one * 0.5f, Vector3.one * 0.99f).Intersects(body.bounds))
                    && world.CreateBlock(HandedBlock, cell, direction, ESource.PlayerGod) != null)
                {
                    player.RemoveItem(HandedBlock);
                }
            }
        }

        public void SetHand(CBlockDataBase pBlockData)
        {
            HandedBlock = pBlockData == null ? EBlockType.None : pBlockData.type;
            itemController.SetItem(HandedBlock);
        }

        /// <summary>
        /// Facing and tilt the held block will be placed with.
        /// </summary>
        public void SetDirection(EDirection pDirection, ERotation pRotationX, ERotation pRotationZ)
        {
            direction = new SDirectionInfo(pDirection, pRotationX, pRotationZ);
        }

        /// <summary>
        /// The hand swings while pDirection is not 0; 0 (a menu opening over the game) stops it
        /// and the breaking.
        /// </summary>
        public void OnHandMove(int pDirection)
        {
            breakTime = 0f;
            itemController.SetAttack(pDirection != 0);
        }

        /// <summary>
        /// The swing's hit (an animation event): once each EnableDamage, the held weapon hurts
        /// what is in reach, but not blocks, which Fire1 breaks.
        /// </summary>
        public void Attack()
        {
            RaycastHit hit;
            if (damageEnabled && Physics.Raycast(new Ray(transform.position, transform.forward), out hit, C_REACH, LayerMasks.ProjectileCollision, QueryTriggerInteraction.Ignore))
            {
                IDamageable target = CUtility.GetDamagedObjectInfo(ref hit, world).damageable;
                if (target != null && !(target is CBlock))
                {
                    target.GetDamage(CConfigWeapons.GetWeaponInfo(HandedBlock).CreateDamageInfo(damageSource));
                }
            }
            damageEnabled = false;
        }

        public void EnableDamage()
        {
            damageEnabled = true;
        }

        /// <summary>
        /// Shoots an arrow whose texture is moved by pUVOffset (the bow's material), once each
        /// ResetBow, while the player has arrows.
        /// </summary>
        public void Shoot(Vector2 pUVOffset)
        {
            if (!bowLoaded || player.GetAmountItem(EBlockType.StoneArrow) <= 0)
            {
                return;
            }
            bowLoaded = false;
            player.RemoveItem(EBlockType.StoneArrow);
            if (arrows[nextArrow] == null)
            {
                arrows[nextArrow] = Instantiate(arrowPrefab);
            }
            CGameObjectArrow arrow = arrows[nextArrow];
            nextArrow = (nextArrow + 1) % arrows.Length;
            arrow.transform.SetParent(null);
            arrow.transform.position = transform.position + transform.forward;
            arrow.transform.rotation = transform.rotation;
            arrow.offsetUV = pUVOffset;
            arrow.SetActive(true);
            arrow.Shoot(arrowForce, player.transform, EBlockType.StoneArrow);
        }

        /// <summary>
        /// The bow is drawn again (an animation event).
        /// </summary>
        public void ResetBow()
        {
            bowLoaded = true;
        }
        #endregion
    }
}
