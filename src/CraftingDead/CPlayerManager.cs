/*
 * Holds the player's state in the game: health, armor and food through a damage handler, inventory
 * and bottom bar seeding, the rotation of the held block, saving and loading, and death and
 * respawn. Awake caches shared objects from the game controller. Init or Load must then run before
 * any damage or stat call, since both build the damage handler through InitHealth. Damage flows
 * from GetDamage or TryToGetDamage into the handler and then the HUD. When the handler reports
 * death, OnPlayerDead stops life-bound coroutines and plays the death fade, and Respawn rebuilds
 * health and reverses it. The rotation calls step one of two mode rings and push the result into
 * both SetAxis and the hand picker.
 */
using System.Collections;
using System.Collections.Generic;
using SolvoTix;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace CraftingDead
{
    public class CPlayerManager : CMonoBehaviour, IDamageable
    {
        #region fields

        /// <summary>
        /// Mesh of the block held in hand; it is rebuilt after every rotation step and cleared on
        /// respawn.
        /// </summary>
        [SerializeField] private CInHandChunk handChunk;
        [SerializeField] private Text healthText;
        [SerializeField] private Text armorText;
        [SerializeField] private Text foodText;
        [SerializeField] private CPainHUD painHud;
        [SerializeField] private CFilterController hudFilterController;
        [Tooltip("")] public CAdHealthController healthAdButtonController;
        [Tooltip("The health bar of the target the player hits")] public CHealthSlider targetHealthSlider;
        /// <summary>
        /// Host for coroutines tied to the player's life: OnPlayerDead deactivates its game object,
        /// which in Unity stops the coroutines it runs, and Init turns it back on.
        /// </summary>
        [SerializeField] public CLiveCoroutines liveCoroutines;
        private CDFpsController fpsController;
        private CHandPicker handPicker;
        private CBottomBarManager bottomBar;
        private CInventoryManager inventory;
        private CWorld world;
        private CUIItemPickedManager uiItemPickedManager;
        /// <summary>
        /// Damage the player deals back to a spike block it touches. Its source is filled in Awake
        /// because a field initializer can't refer to this.
        /// </summary>
        private DamageInfo spikesDamageInfo = new DamageInfo(1, EWeaponType.Sword, 0);
        [SerializeField] private CCameraShaker cameraShaker;
        [SerializeField] private Animator animator;
        [SerializeField] private RectTransform blackScreen;
        /// <summary>
        /// One instance reused by every Save call, so each save overwrites and returns the same
        /// object.
        /// </summary>
        private CSerializedPlayer serializedPlayer;

        /// <summary>
        /// Subtracted from the transform position to give bottomPosition; it is set once in Awake.
        /// </summary>
        private Vector3 halfHeightVec;

        /// <summary>
        /// Steps of the hold-rotation rings: the object ring uses Mode01 to Mode04, and the block
        /// ring uses all twelve.
        /// </summary>
        private enum ERotationMode
        {
            Mode01,
            Mode02,
            Mode03,
            Mode04,

            Mode05,
            Mode06,
            Mode07,
            Mode08,

            Mode09,
            Mode10,
            Mode11,
            Mode12,
        }

        /// <summary>
        /// Position in the 12-step block ring. It starts at Mode01, the enum default, and neither
        /// Init nor Respawn resets it.
        /// </summary>
        private ERotationMode actualModeBlock;
        /// <summary>
        /// Position in the 4-step object ring, kept apart from the block ring so switching between
        /// held kinds keeps each ring's step.
        /// </summary>
        private ERotationMode actualModeObject;
        #endregion

        #region properties

        /// <summary>
        /// Orientation written here only by SetAxis, with the same values the rotation methods hand
        /// to the hand picker.
        /// </summary>
        public EDirection frontSide = EDirection.Front;
        public ERotation rotationX;
        public ERotation rotationZ;
        /// <summary>
        /// Cleared for one second after a spike hit in TryToGetDamage; reading it is left to
        /// callers.
        /// </summary>
        public bool canGetDamage { get; private set; }
        public CAudioHandle audioHandle { get; private set; }
        /// <summary>
        /// Counts the player as dead until InitHealth has created a handler, which makes Update do
        /// nothing before Init or Load.
        /// </summary>
        public bool dead { get { return damageHandler == null || damageHandler.Dead; } }
        /// <summary>
        /// Without a handler this is false while dead is true; with one, both come from the
        /// handler.
        /// </summary>
        public bool alive { get { return damageHandler != null && damageHandler.Alive; } }
        public Vector3 bottomPosition { get { return this.transform.position - this.halfHeightVec; } }
        public CDamagePlayerHandler damageHandler { get; private set; }

        #endregion

        #region methods
        /// <summary>
        /// Reads shared objects from the CGameController singleton, so that instance and its
        /// members must exist before this Awake runs.
        /// </summary>
        private void Awake()
        {
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);
            this.fpsController = this.GetComponent<CDFpsController>();
            this.uiItemPickedManager = CGameController.Instance.uItemPickedManager;
            this.handPicker = CGameController.Instance.handPicker;
            this.bottomBar = CGameController.Instance.bottomBar;
            this.inventory = CGameController.Instance.crossMenu.inventoryManager;
            this.canGetDamage = true;
            this.halfHeightVec = new Vector3(0, 0.9384155f, 0);
            this.world = CGameController.Instance.world;
            // Damage this player deals to spikes is attributed to this transform and component.
            this.spikesDamageInfo.source = new DamageSource(this.transform, this);
            this.serializedPlayer = new CSerializedPlayer().Init();
            this.audioHandle = new CAudioHandle(this.gameObject);

            // Stops physics from rotating the body.
            this.GetComponent<Rigidbody>().freezeRotation = true;
            // The weather of the player's biome, checked each second; it comes back once the
            // particles are turned on again.
            this.Timer(this.CheckWeatherParticles, 1f, 1f);
        }

        /// <summary>
        /// Starts a fresh life with 80 food, 100 health and no armor. A first start also seeds the
        /// inventory and bottom bar for the game mode, while a respawn keeps them and only
        /// refreshes the selected slot.
        /// </summary>
        public void Init(bool pRespawned = false)
        {
            InitHealth(80, 100, 0);
            healthAdButtonController.Init();
            liveCoroutines.gameObject.SetActive(true);
            // Resets the animator's rotation to identity.
            animator.transform.rotation = Quaternion.Euler(Vector3.zero);

            if (pRespawned)
            {
                this.bottomBar.ReloadSelectedGuiItem();
            }
            else
            {
                // A game mode not listed here leaves the inventory and bottom bar as they are.
                switch (this.world.GameMode)
                {
                    case CCraftingDead.EGameMode.SurvivalMode:
                        this.inventory.Init(CConfigPlayer.SurvivalMode.inventoryItems, CConfigPlayer.SurvivalMode.backpackItems);
                        this.bottomBar.Init(CConfigPlayer.SurvivalMode.backpackItems);
                        break;
                    case CCraftingDead.EGameMode.CreativeMode:
                        this.inventory.Init(CConfigPlayer.CreativeMode.inventoryItems, CConfigPlayer.CreativeMode.backpackItems);
                        this.bottomBar.Init(CConfigPlayer.CreativeMode.backpackItems);
                        break;
                    case CCraftingDead.EGameMode.EditorPoi:
                        this.inventory.Init(CConfigPlayer.EditorPoi.inventoryItems, CConfigPlayer.EditorPoi.backpackItems);
                        this.bottomBar.Init(CConfigPlayer.EditorPoi.backpackItems);
                        break;
                    case CCraftingDead.EGameMode.EditorMap:
                        this.inventory.Init(CConfigPlayer.EditorMap.inventoryItems, CConfigPlayer.EditorMap.backpackItems);
                        this.bottomBar.Init(CConfigPlayer.EditorMap.backpackItems);
                        break;
                }
            }
        }

        private void Update()
        {
            // Skipped before the damage handler exists and while the player is dead.
            if (this.dead)
            {
                return;
            }

            // Any height below zero counts as having fallen out of the world.
            if (this.transform.position.y < 0)
            {
                OnPlayerUnderWorld();
            }
        }

        /// <summary>
        /// Puts the player back on top of its column, or respawns when the column has no blocks.
        /// </summary>
        private void OnPlayerUnderWorld()
        {
            var position = this.transform.position;
            // The casts truncate toward zero, so x -0.7 reads column 0, unlike the rounding in
            // OnWorldGenerated.
            var highestBlock = world.GetHighestBlock((int)position.x, (int) position.z);

            if (highestBlock != null)
            {
                CDebug.LogWarning("Player is under world, fixing his position");
                // A top block at global y 12 puts the player's transform at y 12.5.
                position.y = highestBlock.globalPosition.y + 0.5f;
                transform.position = position;
            }
            else
            {
                CDebug.LogError("Player is under world, can not fix his position, respawning...");
                Respawn();
            }
        }

        /// <summary>
        /// Replaces the damage handler outright, so earlier damage state is dropped. The parameters
        /// go in as food, health and armor, with a fixed 100 as the handler's third argument.
        /// </summary>
        public void InitHealth(short pFood, short pHealth, short pArmor)
        {
            // Lives are unlimited in every mode except survival. This reads the controller's
            // gameMode, while the rest of the class asks world.GameMode.
            bool unlimitedLives = CSingleton<CGameController>.Instance.gameMode != CCraftingDead.EGameMode.SurvivalMode;

            damageHandler = new CDamagePlayerHandler(pFood, pHealth, 100, pArmor, unlimitedLives);
            UpdateHealthGUI();
            UpdateArmorGUI();
            UpdateFoodGUI();
        }

        public void SetAxis(EDirection pFrontSide, ERotation pRotationX, ERotation pRotationZ)
        {
            this.frontSide = pFrontSide;
            this.rotationX = pRotationX;
            this.rotationZ = pRotationZ;
        }

        /// <summary>
        /// Sends an analytics event, then advances one of two rings. Blocks with their own game
        /// object model use the 4-step object ring, and other blocks use the 12-step ring.
        /// </summary>
        public void SwitchAxisMode(bool isForward)
        {
            CSingleton<CCraftingDead>.Instance.ga.SendLogEvent(
                new EventHitBuilder()
                    .SetEventCategory("Game")
                    .SetEventAction("Block Rotated")
                    .SetEventLabel(handPicker.HandedBlock.ToString())
                    .SetEventValue(0));

            if (CConfigBlocks.HasBlockGameobjectModel(handPicker.HandedBlock))
            {
                this.SetObjectAxis(isForward);
            }
            else
            {
                this.SetBlockAxis(isForward);
            }
        }

        /// <summary>
        /// The first switch moves the ring one step, wrapping Mode04 to Mode01 going forward and
        /// Mode01 to Mode04 going backward. The second applies that step's facing (Front, Right,
        /// Back, Left) with no X or Z turn.
        /// </summary>
        private void SetObjectAxis(bool pIsForward)
        {
            switch (actualModeObject)
            {
                case ERotationMode.Mode01:
                    actualModeObject = pIsForward ? ERotationMode.Mode02 : ERotationMode.Mode04;
                    break;
                case ERotationMode.Mode02:
                    actualModeObject = pIsForward ? ERotationMode.Mode03 : ERotationMode.Mode01;
                    break;
                case ERotationMode.Mode03:
                    actualModeObject = pIsForward ? ERotationMode.Mode04 : ERotationMode.Mode02;
                    break;
                case ERotationMode.Mode04:
                    actualModeObject = pIsForward ? ERotationMode.Mode01 : ERotationMode.Mode03;
                    break;
            }

            // Each step sets the same values on this player and the hand picker, then rebuilds the
            // hand mesh so the held preview shows them.
            switch (actualModeObject)
            {
                case ERotationMode.Mode01:
                    SetAxis(EDirection.Front, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode02:
                    SetAxis(EDirection.Right, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Right, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode03:
                    SetAxis(EDirection.Back, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Back, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode04:
                    SetAxis(EDirection.Left, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
            }
        }

        /// <summary>
        /// Twelve-step ring. Mode01 to Mode04 face Front and Mode05 to Mode08 face Left, each group
        /// turning X by 0, 90, 180 and 270. Mode09 to Mode12 face Up with X/Z pairs 0/270, 0/90,
        /// 180/90 and 180/270. From the default Mode01, one backward step wraps to Mode12, which is
        /// Up with X 180 and Z 270.
        /// </summary>
        private void SetBlockAxis(bool pIsForward)
        {
            switch (actualModeBlock)
            {
                case ERotationMode.Mode01:
                    actualModeBlock = pIsForward ? ERotationMode.Mode02 : ERotationMode.Mode12;
                    break;
                case ERotationMode.Mode02:
                    actualModeBlock = pIsForward ? ERotationMode.Mode03 : ERotationMode.Mode01;
                    break;
                case ERotationMode.Mode03:
                    actualModeBlock = pIsForward ? ERotationMode.Mode04 : ERotationMode.Mode02;
                    break;
                case ERotationMode.Mode04:
                    actualModeBlock = pIsForward ? ERotationMode.Mode05 : ERotationMode.Mode03;
                    break;
                case ERotationMode.Mode05:
                    actualModeBlock = pIsForward ? ERotationMode.Mode06 : ERotationMode.Mode04;
                    break;
                case ERotationMode.Mode06:
                    actualModeBlock = pIsForward ? ERotationMode.Mode07 : ERotationMode.Mode05;
                    break;
                case ERotationMode.Mode07:
                    actualModeBlock = pIsForward ? ERotationMode.Mode08 : ERotationMode.Mode06;
                    break;
                case ERotationMode.Mode08:
                    actualModeBlock = pIsForward ? ERotationMode.Mode09 : ERotationMode.Mode07;
                    break;
                case ERotationMode.Mode09:
                    actualModeBlock = pIsForward ? ERotationMode.Mode10 : ERotationMode.Mode08;
                    break;
                case ERotationMode.Mode10:
                    actualModeBlock = pIsForward ? ERotationMode.Mode11 : ERotationMode.Mode09;
                    break;
                case ERotationMode.Mode11:
                    actualModeBlock = pIsForward ? ERotationMode.Mode12 : ERotationMode.Mode10;
                    break;
                case ERotationMode.Mode12:
                    actualModeBlock = pIsForward ? ERotationMode.Mode01 : ERotationMode.Mode11;
                    break;
            }

            switch (actualModeBlock)
            {
                case ERotationMode.Mode01:
                    SetAxis(EDirection.Front, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode02:
                    SetAxis(EDirection.Front, ERotation.R90, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R90, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode03:
                    SetAxis(EDirection.Front, ERotation.R180, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R180, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode04:
                    SetAxis(EDirection.Front, ERotation.R270, ERotation.R0);
                    handPicker.SetDirection(EDirection.Front, ERotation.R270, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;

                case ERotationMode.Mode05:
                    SetAxis(EDirection.Left, ERotation.R0, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R0, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode06:
                    SetAxis(EDirection.Left, ERotation.R90, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R90, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode07:
                    SetAxis(EDirection.Left, ERotation.R180, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R180, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode08:
                    SetAxis(EDirection.Left, ERotation.R270, ERotation.R0);
                    handPicker.SetDirection(EDirection.Left, ERotation.R270, ERotation.R0);
                    handChunk.UpdateMesh();
                    break;

                case ERotationMode.Mode09:
                    SetAxis(EDirection.Up, ERotation.R0, ERotation.R270);
                    handPicker.SetDirection(EDirection.Up, ERotation.R0, ERotation.R270);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode10:
                    SetAxis(EDirection.Up, ERotation.R0, ERotation.R90);
                    handPicker.SetDirection(EDirection.Up, ERotation.R0, ERotation.R90);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode11:
                    SetAxis(EDirection.Up, ERotation.R180, ERotation.R90);
                    handPicker.SetDirection(EDirection.Up, ERotation.R180, ERotation.R90);
                    handChunk.UpdateMesh();
                    break;
                case ERotationMode.Mode12:
                    SetAxis(EDirection.Up, ERotation.R180, ERotation.R270);
                    handPicker.SetDirection(EDirection.Up, ERotation.R180, ERotation.R270);
                    handChunk.UpdateMesh();
                    break;
            }
        }
        /// <summary>
        /// Load player from file
        /// </summary>
        /// <param name="pPlayerData">Player to load</param>
        public void Load(CSerializedPlayer pPlayerData)
        {
            // Restores the body and camera rotation, then builds a new damage handler from the
            // saved stats.
            this.transform.position = pPlayerData.position;
            this.transform.rotation = pPlayerData.rotation;
            this.handPicker.transform.rotation = pPlayerData.cameraRotation;
            this.InitHealth(pPlayerData.food, pPlayerData.health, pPlayerData.armor);
            this.healthAdButtonController.Init();
            Dictionary<EBlockType, SInventoryItem> inventoryItems;
            // Survival keeps a saved inventory as two parallel lists; any other mode ignores them
            // and loads the creative preset.
            if (this.world.GameMode == CCraftingDead.EGameMode.SurvivalMode)
            {
                // The keys set the count, so the values list must be at least as long; a duplicate
                // key makes Dictionary.Add throw.
                var count = pPlayerData.inventoryItemsKeys.Count;
                inventoryItems = new Dictionary<EBlockType, SInventoryItem>(count, new EBlockTypeComparer());
                for (int i = 0; i < count; i++)
                {
                    inventoryItems.Add(pPlayerData.inventoryItemsKeys[i], pPlayerData.inventoryItemsValues[i]);
                }
            }
            else
            {
                inventoryItems = CConfigPlayer.CreativeMode.inventoryItems;
            }
            this.inventory.Init(inventoryItems);
            // The bottom bar and its selected slot come from the save in every mode.
            this.bottomBar.Init(pPlayerData.bottomBarItems, pPlayerData.bottomBarItemSelected);
        }

        /// <summary>
        /// True when the cell and the one above it are both empty, a two-cell vertical gap.
        /// </summary>
        public bool HasSpace(CPosition3 pPosition3)
        {
            return this.world.GetBlock(pPosition3) == null && this.world.GetBlock(pPosition3 + CPosition3.up) == null;
        }

        public CSerializedPlayer Save()
        {
            // Returns the shared serializedPlayer, so a caller holding an earlier result sees it
            // change.
            var playerData = this.serializedPlayer;
            playerData.position = this.transform.position;
            playerData.rotation = this.transform.rotation;
            playerData.cameraRotation = this.handPicker.transform.rotation;
            // With no handler, the stats save as zero.
            playerData.health = this.damageHandler == null ? (short)0 : this.damageHandler.Health;
            playerData.armor = this.damageHandler == null ? (short)0 : this.damageHandler.Armor;
            playerData.food = this.damageHandler == null ? (short)0 : this.damageHandler.Food;

            // Outside survival the inventory lists are left as they were, and Load ignores them
            // there.
            if (this.world.GameMode == CCraftingDead.EGameMode.SurvivalMode)
            {
                playerData.inventoryItemsKeys.Clear();
                playerData.inventoryItemsValues.Clear();
                foreach (var inventoryItem in this.inventory.itemsAll)
                {
                    playerData.inventoryItemsKeys.Add(inventoryItem.Key);
                    playerData.inventoryItemsValues.Add(inventoryItem.Value);
                }
            }

            // Copies by index, so bottomBarItems must be at least as long as the bar's
            // BackpackItems.
            int numBlocksInBackpack = bottomBar.BackpackItems.Length;
            for (int i = 0; i < numBlocksInBackpack; i++)
            {
                playerData.bottomBarItems[i] = bottomBar.BackpackItems[i];
            }
            playerData.bottomBarItemSelected = bottomBar.SelectedIndex;
            return playerData;
        }

        /// <summary>
        /// Rebuilds the stats first so the player counts as alive. It then clears pain, filters and
        /// the held item, and removes random inventory items, passing 0.5. Finally it shows the
        /// hand again, hides the ad button and undoes the death fade before telling the game
        /// controller.
        /// </summary>
        public void Respawn()
        {
            this.InitHealth(80, 100, 0);
            this.painHud.HudDamageStop();
            this.hudFilterController.Reset();
            this.handChunk.RemoveBlock();
            this.handPicker.SetHand(null);
            this.inventory.RemoveRandomItems(0.5f);
            this.handChunk.gameObject.SetActive(true);
            this.healthAdButtonController.HideButton();
            this.SetDeadAnimation(false);
            CSingleton<CGameController>.Instance.OnRespawned();
        }

        /// <summary>
        /// Metoda se vola vzdy po vygenerovani noveho sveta.
        /// </summary>
        /// <param name="pNewTerrainGenerated">Flag that tells if new world was generated</param>
        public void OnWorldGenerated(bool pNewTerrainGenerated)
        {
            // With new terrain, the player lands one unit above the top block of the rounded
            // column. For example, x 3.6 and z -1.2 read column (4, -1), and a height of 7 gives y
            // 8.
            if (pNewTerrainGenerated)
            {
                Vector3 position = this.transform.position;
                position.y = this.world.GetHighestBlockHeight(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z)) + 1;
                this.transform.position = position;
            }

            // Creative mode or the debug flyMode flag turns flying on; every other case uses
            // gravity.
            if (this.world.GameMode == CCraftingDead.EGameMode.CreativeMode || CScriptableSingleton<CConfigDebug>.Instance.flyMode)
            {
                this.fpsController.TurnFlyMode(true);
            }
            else
            {
                this.fpsController.ActivateGravity();
            }

            // Refreshes the heart ad button for the current health.
            CheckHeartButton();
        }

        /// <summary>
        /// Only turns gravity off; OnWorldGenerated can turn it back on.
        /// </summary>
        public void Freeze()
        {
            this.fpsController.DeactivateGravity();
        }

        /// <summary>
        /// pShowGUI only controls the picked-item popup; the item is added either way.
        /// </summary>
        public void AddItem(EBlockType pType, int pAmount = 1, bool pShowGUI = true)
        {
            if (pShowGUI)
            {
                this.uiItemPickedManager.PickedItem(pType, pAmount);
            }
            this.inventory.AddItem(pType, pAmount, false);
        }

        public void RemoveItem(EBlockType pType, int pAmount = 1)
        {
            this.inventory.RemoveItemAmount(pType, pAmount);
        }

        public int GetAmountItem(EBlockType pType)
        {
            return this.inventory.GetItemAmount(pType);
        }

        /// <summary>
        /// Returns true when the player is dead after the call, and false otherwise, including
        /// under debug immortality. A damageToPlayer above zero replaces the generic damage value.
        /// A hit runs the handler, heart button, sound, pain HUD, camera shake and health text; the
        /// armor and food text are not refreshed. Calls on a dead player return early, so
        /// OnPlayerDead runs once per life.
        /// </summary>
        public bool GetDamage(DamageInfo pDamageInfo, bool pInstantKill = false)
        {
            if (CScriptableSingleton<CConfigDebug>.Instance.immortality)
                return false;

            if (this.damageHandler.Dead)
            {
                CDebug.LogWarning("Damage to dead player");
                return true;
            }

            if (pDamageInfo.damageToPlayer > 0)
            {
                pDamageInfo.damage = pDamageInfo.damageToPlayer;
            }

            this.damageHandler.Damage(pDamageInfo);
            this.CheckHeartButton();
            this.audioHandle.PlaySound(EPlayerSound.PlayerDamaged);
            this.painHud.HudDamageApply(pDamageInfo.source.attacker, pDamageInfo.damage);
            // The shake runs on this component, so deactivating liveCoroutines at death doesn't
            // cut it off.
            this.StartCoroutine(cameraShaker.Shake(1, 100 * 0.2f, 0.25f));
            this.UpdateHealthGUI();

            if (this.damageHandler.Dead)
            {
                this.OnPlayerDead();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Plain numeric damage: values of zero or less are ignored, and no sound, pain HUD or
        /// shake plays.
        /// </summary>
        public bool GetDamage(int pDamage)
        {
            if (CScriptableSingleton<CConfigDebug>.Instance.immortality || pDamage <= 0)
                return false;

            if (this.damageHandler.Dead)
            {
                CDebug.LogWarning("Damage to dead player");
                return true;
            }

            this.damageHandler.Damage(pDamage);
            this.CheckHeartButton();
            this.UpdateHealthGUI();

            if (this.damageHandler.Dead)
            {
                this.OnPlayerDead();
                return true;
            }
            return false;
        }
        public void CheckHeartButton()
        {
            // Shows the heart ad button; ShowButton shows it only when the player is hurt.
            healthAdButtonController.ShowButton();
        }

        /// <summary>
        /// Plays the death view, hides the held block and stops life-bound coroutines before
        /// handing control to the game controller.
        /// </summary>
        private void OnPlayerDead()
        {
            CDebug.Log("Player died");
            SetDeadAnimation(true);

            this.handChunk.gameObject.SetActive(false);
            // Deactivating this object stops every coroutine started with pContinueOnPlayerDeath
            // false.
            this.liveCoroutines.gameObject.SetActive(false);
            CSingleton<CGameController>.Instance.OnPlayerDead();
        }

        /// <summary>
        /// When dead, the camera shaker is disabled and the black screen fades to alpha 0.8 over 2
        /// seconds. When alive, the screen is hidden at once, so its fade back to 0 is not seen.
        /// </summary>
        private void SetDeadAnimation(bool pValue)
        {
            cameraShaker.enabled = !pValue;
            animator.SetBool("dead", pValue);
            blackScreen.gameObject.SetActive(pValue);

            LeanTween.alpha(blackScreen, pValue ? 0.8f : 0, 2f);
        }

        /// <summary>
        /// Adds by default: with health 40, pValue 25 asks for 65, while pAddValue false asks for
        /// 25. Any limits are the handler's, and with no handler nothing happens.
        /// </summary>
        public void UpdateHealth(int pValue, bool pAddValue = true)
        {
            if (damageHandler == null)
                return;

            this.damageHandler.UpdateHealth(pAddValue ? pValue + damageHandler.Health : pValue);
            this.UpdateHealthGUI();
        }

        /// <summary>
        /// Same add-or-set rule as UpdateHealth, for food.
        /// </summary>
        public void UpdateFood(int pValue, bool pAddValue = true)
        {
            if (damageHandler == null)
                return;

            this.damageHandler.UpdateFood(pAddValue ? pValue + damageHandler.Food : pValue);
            this.UpdateFoodGUI();
        }

        /// <summary>
        /// Same add-or-set rule as UpdateHealth, for armor.
        /// </summary>
        public void UpdateArmor(int pValue, bool pAddValue = true)
        {
            if (damageHandler == null)
                return;

            this.damageHandler.UpdateArmor(pAddValue ? pValue + damageHandler.Armor : pValue);
            this.UpdateArmorGUI();
        }

        /// <summary>
        /// The three GUI updaters assume a handler exists; callers reach them only after InitHealth
        /// or a null check.
        /// </summary>
        private void UpdateHealthGUI()
        {
            this.healthText.text = this.damageHandler.Health.ToString();
        }

        private void UpdateArmorGUI()
        {
            this.armorText.text = this.damageHandler.Armor.ToString();
        }

        private void UpdateFoodGUI()
        {
            this.foodText.text = this.damageHandler.Food.ToString();
        }

        /// <summary>
        /// Looks up the block data once and gives the same object to the hand mesh and the hand
        /// picker.
        /// </summary>
        public void SelectItem(EBlockType pType)
        {
            var blockData = CConfigBlocks.GetBlockData(pType);
            this.handChunk.SetBlock(blockData);
            this.handPicker.SetHand(blockData);
        }

        /// <summary>
        /// True runs the coroutine on this component, where it keeps going after death; false runs
        /// it on liveCoroutines, which death stops.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator pEnumerator, bool pContinueOnPlayerDeath)
        {
            if (pContinueOnPlayerDeath)
            {
                return StartCoroutine(pEnumerator);
            }
            return liveCoroutines.StartCoroutine(pEnumerator);
        }

        /// <summary>
        /// Must get the same flag as the start call, since each host stops only the coroutines it
        /// runs.
        /// </summary>
        public void StopCoroutine(Coroutine pCoroutine, bool pContinueOnPlayerDeath)
        {
            if (pContinueOnPlayerDeath)
            {
                StopCoroutine(pCoroutine);
            }
            else
            {
                liveCoroutines.StopCoroutine(pCoroutine);
            }
        }

        /// <summary>
        /// Only spike blocks count. The player takes the block's weapon damage, the block takes
        /// spikesDamageInfo back, and canGetDamage stays false for one second. This method doesn't
        /// read canGetDamage, so callers gate on it. The return value says whether a spike hit
        /// happened, not whether the player died.
        /// </summary>
        public bool TryToGetDamage(CBlock pBlock)
        {
            if (pBlock != null && pBlock.isSpikes)
            {
                this.audioHandle.PlaySound(EOthersSound.Spikes);
                this.GetDamage(pBlock.weaponInfo.CreateDamageInfo(), false);
                pBlock.GetDamage(spikesDamageInfo);
                this.canGetDamage = false;
                this.Timer(() => this.canGetDamage = true, 1f);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks a cube of (2 × pRange)^3 cells. The offsets run from -pRange to pRange - 1 and
        /// are subtracted, so with pRange 2 and x 10 the x cells checked are 12, 11, 10 and 9.
        /// </summary>
        public bool IsBlockTypeNear(EBlockType pBlockType, int pRange)
        {
            // Uses localPosition, which equals the world position only when the player has no
            // transformed parent.
            CPosition3 playerPosition = (CPosition3)this.transform.localPosition;

            for (int x = -pRange; x < pRange; x++)
            {
                for (int y = -pRange; y < pRange; y++)
                {
                    for (int z = -pRange; z < pRange; z++)
                    {
                        CBlock block = this.world.GetBlock(playerPosition - new CPosition3(x, y, z));

                        if (block != null && block.type == pBlockType)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Maps the player's position to its nearest chunk, takes that chunk's biome and passes it
        /// to the weather controller. It is skipped when particles are off in settings or disabled
        /// by the debug config.
        /// </summary>
        private void CheckWeatherParticles()
        {
            if (CCraftingDead.Instance.settings.ParticlesEnabled && !CScriptableSingleton<CConfigDebug>.Instance.noWeatherParticles)
            {
                EBiomeType biomeType =
                    CGameController.Instance.
                    chunkRecycler.biomeController.
                    GetBiomeFromPosition(CWorld.GetClosestChunkPosition(transform.position).ToPosition2());

                CGameController.Instance.weatherController.CheckWeatherParticles(biomeType);
            }
        }
        #endregion

    }
}
