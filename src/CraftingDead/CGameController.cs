/*
 * Scene-wide singleton that holds the game scene's managers and drives the whole life of a world.
 * Awake and Start apply settings and start InitCoroutine, which loads or creates the world,
 * generates the level one step per frame behind the loading screen, then starts the timers and
 * unpauses. After a death, OnPlayerDead saves and opens the death menu, and OnRespawned
 * regenerates the level around the respawn point. SetPause is the shared pause switch for NPCs,
 * sounds, crafting, melting, weapon animation and movement. GetDayAction maps day-timer codes to
 * actions on the player's food and health.
 */
using System;
using System.Collections;
using SolvoTix;
using SolvoTix.Mobile;
using UnityEngine;
using UnityEngine.SceneManagement;

// ReSharper disable PossibleNullReferenceException
// ReSharper disable PossibleLossOfFraction
// ReSharper disable once CheckNamespace
// ReSharper disable Unity.PerformanceCriticalCodeCameraMain
// ReSharper disable Unity.PerformanceCriticalCodeInvocation
namespace CraftingDead {
    /// <summary>
    /// Trida obsahujici hlavni fci hry a reference na dulezite prvky ve scene
    /// </summary>
    public class CGameController : SolvoTix.CSingleton<CGameController> {
        #region References
        [Tooltip("Ovlada menu hry")]
        public CInGameMenuManager menuManager;
        [Tooltip("Ovlada menu hry")]
        public CNonPauseMenuManagerCD NonPauseMenuManager;
        [Tooltip("Ovlada logiku hrace")]
        public CPlayerManager playerManager;
        [Tooltip("Pozice hrace")]
        public Transform playerTransform;
        [Tooltip("Skript spodniho panelu")]
        public CBottomBarManager bottomBar;
        [Tooltip("Skript cross menu")]
        public CCrossMenuManager crossMenu;
        [Tooltip("Skript truhly")]
        public CChestMenuManager chestMenu;
        [Tooltip("Ovladani sveta")]
        public CWorld world;
        [Tooltip("Ovladani ruky hrace")]
        public CHandPicker handPicker;
        [Tooltip("Ovladani objektu v ruce hrace")]
        public CHandItemController handItemController;
        [Tooltip("Ovlada NPC")]
        public CNpcManager npcManager;
        [Tooltip("Ovlada generovani sveta")]
        public CLevelGenerator levelGenerator;
        [Tooltip("Ovlada stridani dne a noci")]
        public CDayController dayController;
        [Tooltip("Ovlada pohyb hrace ve svete")]
        public CDFpsController firstPersonController;
        [Tooltip("Ovlada UI prvky ziskanych objektu")]
        public CUIItemPickedManager uItemPickedManager;
        [Tooltip("Cachuje GUI obrazky")]
        public CSpriteCache spriteCache;
        [Tooltip("Ovlada GUI menu ve hre")]
        [SerializeField]
        public CUIHud hudMenu;
        [SerializeField]
        [Tooltip("Ovlada ukladani hry na disk")]
        CAutosaveController autosaveController;
        [Tooltip("Objekt nacitaci obrazovky")]
        [SerializeField]
        public CUILoadingScreen loadingScreen;
        [Tooltip("Objekt reklamni obrazovky")]
        [SerializeField]
        public CUICommercialBreak commercialBreakScreen;
        [SerializeField]
        [Tooltip("Recyklovac chunku ve svete")]
        public CChunkRecycler chunkRecycler;
        [Tooltip("Kamera pohledu hrace")]
        [SerializeField]
        Camera playeraCamera3D;
        [Tooltip("Ovlada zobrazovani napovedy")]
        [SerializeField]
        public CTooltipController tooltipController;
        [Tooltip("Zobrazovac FPS")]
        [SerializeField]
        // ReSharper disable once NotAccessedField.Global
        public CDisplayFps fpsDisplay;
        [Tooltip("Ovlada zobrazeni rate us dialogu")]
        [SerializeField]
        CRateController rateController;
        [Tooltip("Ovlada pocasi")]
        [SerializeField]
        public CWeatherController weatherController;
        [SerializeField]
        public Transform bannerPlaceholder;
        [SerializeField]
        public Transform interstitialPlaceholder;
        
        /// <summary>
        /// Taken from CCraftingDead in Awake; every world, player and NPC load and save in this
        /// class goes through it, so it must be set before InitCoroutine runs.
        /// </summary>
        CStorage storage;
        #endregion

        #region Public methods
        /// <summary>
        /// Set to false in Awake; nothing shown here sets it to true.
        /// </summary>
        public bool cursorShown { get; private set; }

        /// <summary>
        /// Stinici nebo zobrazovani kurzoru
        /// </summary>
        public bool lockCursor {
            // Locking also hides the cursor and unlocking shows it, so visibility always follows
            // the lock state.
            get => Cursor.lockState == CursorLockMode.Locked;
            set {
                Cursor.visible = !value;
                Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
            }
        }

        /// <summary>
        /// Seconds of unpaused play since Awake; Update adds to it only while paused is false.
        /// </summary>
        public float gameTime {
            get;
            private set;
        }
        
        /// <summary>
        /// Changed only through SetPause, which returns early when the value does not change.
        /// </summary>
        public bool paused {
            get;
            private set;
        }
        /// <summary>
        /// Reads the mode from the world, not from CCraftingDead.Instance.gameMode.
        /// </summary>
        public CCraftingDead.EGameMode gameMode => world.GameMode;
        #endregion

        #region Unity methods
        protected override void Awake() {
            // The singleton base must run first so that CGameController.Instance is set before
            // anything else in the scene asks for it.
            base.Awake();

            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);

            // Must come before ApplyRenderDistance and InitCoroutine, which rely on the shared
            // settings and storage.
            storage = CCraftingDead.Instance.storage;

            tooltipController.OnTooltipShowAction = OnTooltipShowAction;

            // Render distance and sensitivity are applied here once; the same public methods can
            // be called again when the settings change.
            ApplyRenderDistance();
            ApplySensitivity();
            gameTime = 0;

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            cursorShown = false;

            // nacteni zvoleneho world name
            world.SetName(CCraftingDead.Instance.worldName, CCraftingDead.Instance.gameMode, CCraftingDead.Instance.selectedTexturePack);

            // The rate timer stays paused when the debug no-ads flag is on.
            rateController.IsPaused = CConfigDebug.Instance.noShowAds;
            rateController.MaxMenuShow = 7;
            // One hour, in seconds.
            rateController.RateMenuTime = 60 * 60L; // (s)
        }

        void Start() {
            // The texture pack is set on the sprite cache before InitCoroutine starts, so the
            // menus cached there use the selected pack.
            spriteCache.SetTexturePack(CCraftingDead.Instance.selectedTexturePack);
            CConfigBlocks.Init();

            StartCoroutine(InitCoroutine(CCraftingDead.Instance.worldName));
            SetRateCoroutine();
        }
        
        /// <summary>
        /// Starts the rate timer; when it fires it opens the rate popup and hands the popup's close
        /// event to the rate controller.
        /// </summary>
        void SetRateCoroutine() {
            rateController.IsPaused = CConfigDebug.Instance.noShowAds;
            rateController.StartTimer(() => {
                // show menu
                var cMenu = menuManager.OpenPopup((int)EGameMenuId.InGame_RateUs, playSound: false, disableControlls: true);
                // Removing the handler before adding it keeps a single subscription even if the
                // same popup object is opened again.
                cMenu.OnMenuClose -= rateController.OnMenuAction;
                cMenu.OnMenuClose += rateController.OnMenuAction;
            });
        }
        
        /// <summary>
        /// Coroutine that builds the game world from its name. The player is frozen and the game
        /// paused for the whole load, then both are released at the end.
        /// </summary>
        IEnumerator InitCoroutine(string pWorldName) {
            playerManager.Freeze();
            SetPause(true);

            loadingScreen.Show();
            hudMenu.SetHud(false);
            hudMenu.LockVisibilityAll();
            // Waits one frame so the loading screen is drawn before the heavy loading work starts.
            yield return null;

            storage.SetWorldName(pWorldName, !world.EditorLoadMap);

            int playerX;
            int playerZ;
            // Loading a save: the world, then the player, are read first, and generation is
            // centred on the player's position after those loads.
            if (CCraftingDead.Instance.loadAtStartup) {
                storage.LoadWorld(pWorldName, !world.EditorLoadMap);
                storage.LoadPlayer(pWorldName, !world.EditorLoadMap);
                if (!world.EditorLoadMap) {
                    storage.CheckMapFolder();
                }

                var playerPos = playerTransform.position;
                // The position is truncated to whole units, for example x 12.7 becomes 12.
                playerX = (int)playerPos.x;
                playerZ = (int)playerPos.z;
            }
            else {
                // New world outside the map editor: any old save with the same name is deleted and
                // a fresh folder is made. In the map editor only the map folder is checked.
                if (world.GameMode != CCraftingDead.EGameMode.EditorMap) {
                    // delete save file if exist
                    if (CStorage.WorldExistOnDisk(pWorldName, true)) {
                        CStorage.DeleteSave(pWorldName, true);
                    }
                    storage.CreateWorldFolder(pWorldName, true);
                }
                else {
                    storage.CheckMapFolder();
                }

                // A new world always starts generation at 0, 0.
                playerManager.Init(false);
                playerX = 0;
                playerZ = 0;
            }

            // Render menu a popups
            yield return crossMenu.CacheMenu();
            // Both menus are cached before generation, while the loading screen is still up.
            yield return chestMenu.CacheMenu();

            levelGenerator.SetEditorHelpers();
            var generateSource = CCraftingDead.Instance.loadAtStartup ? ESource.InitialLoader : ESource.InitialBuilder;
            // The generator is stepped by hand: each step shows its Current value as loading text,
            // and the coroutine yields one frame between steps so the screen keeps updating.
            var generateEnumerator = levelGenerator.GenerateLevel(playerX, playerZ, generateSource);
            while (generateEnumerator.MoveNext()) {
                loadingScreen.SetText(generateEnumerator.Current);
                yield return null;
            }

            if (CCraftingDead.Instance.loadAtStartup) {
                // NPCs are loaded only after the level exists, and only when loading a save.
                storage.LoadNPCs(pWorldName, world.version, !world.EditorLoadMap);
            }

            CrossPlatformInputManager.SetPlatform(CConfigDebug.Instance.mobileMode);
            playerManager.OnWorldGenerated(!CCraftingDead.Instance.loadAtStartup);
            npcManager.OnWorldGenerated();

            if (CCraftingDead.Instance.loadAtStartup) {
                // NPCs ignore the player for 0.5 s after a load and for 3 s in a new world.
                npcManager.IgnorePlayerFor(0.5f);
            }
            else {
                npcManager.IgnorePlayerFor(3f);
            }  

            if (levelGenerator.generatorType == ETerrainType.Dynamic) {
                chunkRecycler.OnDynamicWorldGenerated();
            }

            // Ignore save in map editor
            if (world.GameMode != CCraftingDead.EGameMode.EditorMap && !CCraftingDead.Instance.loadAtStartup) {
                // A newly generated world is written out once, but this never happens for editor
                // maps.
                storage.OnWorldGenerated(pWorldName, true);
            }
            world.UpdateChunksInQueue();
            levelGenerator.ComputeBorders();

            // Requests a full collection after generation; the optimized mode lets the runtime
            // skip it if it judges it not worthwhile.
            GC.Collect(2, GCCollectionMode.Optimized);

            loadingScreen.Hide();
            hudMenu.UnlockVisibilityAll();
            hudMenu.LoadHudState(true);

            dayController.StartTimer();

            // Unpausing comes after the HUD and day timer start; the first-start help is opened
            // only after this.
            SetPause(false);

            // Help opens only in Game mode, only when not turned off by the debug config, and only
            // while the first-start flag is still unset.
            if (world.GameMode == CCraftingDead.EGameMode.Game && !CConfigDebug.Instance.noShowHelp && !CCraftingDead.Instance.firstStartHelpShown) {
                menuManager.OpenMenu((int)EGameMenuId.InGame_Help);
                // Shown once: the next start reads it back from the kept settings.
                PlayerPrefs.SetInt(nameof(CCraftingDead.firstStartHelpShown), 1);
                CCraftingDead.Instance.firstStartHelpShown = true;
            }

            CCraftingDead.Instance.adController.SetInGame();

            // autosave file
            autosaveController.StartTimer();
            fpsDisplay.EnableCounter();

            CCraftingDead.Instance.threadManager.asyncThread.ResetStats();

            // Umozni znovu zivot pokud hra nacetla save game a hrac byl mrtvy
            if (CCraftingDead.Instance.loadAtStartup && playerManager.dead) {
                // A save made while the player was dead would otherwise load straight into a dead
                // player, so it is respawned here.
                playerManager.Respawn();
            }
            OnGameLoaded(world.GameMode);
        }

        /// <summary>
        /// Respawn flow after the death menu: moves the player to the world's respawn point,
        /// regenerates around it behind the loading screen, then restarts the timers.
        /// </summary>
        IEnumerator RestartCoroutine() {
            menuManager.CloseMenu((int)EGameMenuId.InGame_Death);
            dayController.StopTimer();

            var playerPos = world.GetRespawnPosition();
            playerManager.transform.position = playerPos;
            // The player's rotation is reset so the player faces the default direction after
            // respawn.
            playerManager.transform.rotation = Quaternion.Euler(Vector3.zero);
            playerManager.Freeze();

            CCraftingDead.Instance.adController.HideBanner();

            SetPause(true);

            loadingScreen.Show();
            hudMenu.SetHud(false);

            yield return null;

            // The player is reset with Init(true), unlike the Init(false) used for a new world,
            // and the first hotbar slot is selected.
            playerManager.Init(true);
            bottomBar.SelectItem(0);

            var generateEnumerator = levelGenerator.GenerateLevel((int)playerPos.x, (int)playerPos.z, ESource.RespawnLoader);
            while (generateEnumerator.MoveNext()) {
                // Here each generator step is shown as progress, not as text as in InitCoroutine.
                loadingScreen.SetProgress((float)generateEnumerator.Current);
                yield return null;
            }

            playerManager.OnWorldGenerated(false);
            npcManager.IgnorePlayerFor(0.5f);

            if (levelGenerator.generatorType == ETerrainType.Dynamic) {
                chunkRecycler.OnDynamicWorldGenerated();
            }

            world.UpdateChunksInQueue();

            GC.Collect(2, GCCollectionMode.Optimized);

            loadingScreen.Hide();
            hudMenu.LoadHudState(true);

            CCraftingDead.Instance.adController.ShowBanner();

            dayController.StartTimer();

            CCraftingDead.Instance.threadManager.asyncThread.ResetStats();
            autosaveController.StartTimer();

            // Unpauses only if no menu holds the pause (the first-start help over a load).
            if (!menuManager.IsInAnyMenu) {
                // Because SetPause returns early when the state does not change, skipping it
                // leaves the game paused until the menu releases it.
                SetPause(false);
            }
        }

        /// <summary>
        /// Ukonci svet, ulozi do souboru a prepne do hlavniho menu
        /// </summary>
        public void GoToMainMenu() {
            // Stops autosave and saves first, then waits for the async thread's queue to empty
            // before it leaves, so the save work can finish.
            OnWorldEnding();

            CCraftingDead.Instance.threadManager.asyncThread.QueueEmptyEventOnce += () => {
                // The scene load goes through InvokeMain so it runs on the main thread, as Unity
                // scene loading requires.
                CCraftingDead.Instance.threadManager.InvokeMain(CCraftingDead.Instance.LoadMainMenuScene);
            };
        }

        void Update() {
            if (!paused) {
                // Time.deltaTime is scaled game time, so this counts scaled seconds.
                gameTime += Time.deltaTime;
            }
        }
#endregion

#region Private methods
        void OnTooltipShowAction() {
            playerManager.audioHandle.PlaySound(EOthersSound.Tooltip);
        }

        /// <summary>
        /// Called when the player chooses to respawn; the work runs as a coroutine so the loading
        /// screen can be drawn between steps.
        /// </summary>
        public void OnRespawned() {
            StartCoroutine(RestartCoroutine());
        }

        /// <summary>
        /// Metoda volana pri ukonceni hry pro ulozeni rozehrane hry a zmenu scene na menu scenu
        /// </summary>
        public void OnWorldEnding() {
            // The timer is stopped before the save so autosave cannot start during this save or
            // after it.
            autosaveController.StopTimer();

            // ulozeni
            world.ProcessAllQueues();
            storage.SaveGame(true, true);
        }
        
        void OnDisable() {
            // Touches the ad controller only while the CCraftingDead singleton still exists.
            if (!CCraftingDead.IsNull) {
                CCraftingDead.Instance.adController.HideBanner();    
            }
        }

        void OnApplicationPause(bool pPaused) {
            // The rate timer pauses with the app and is restarted whenever the app pauses or
            // resumes.
            rateController.IsPaused = pPaused;
            rateController.RestartTimer();
        }

        void OnDestroy() {
            if (!CCraftingDead.IsNull) {
                CCraftingDead.Instance.adController.DestroyBanner();
            }

            // The block config cache is cleared here and filled again by Init in the next Start.
            CConfigBlocks.ClearCache();
            base.OnDestroy();
        }

        /// <summary>
        /// Metoda volana po smrti hrace. Zastavi chod hry a otevre se menu pro restart
        /// </summary>
        public void OnPlayerDead() {
            // Pending crafting is reset and the cross and chest menus are closed before the save,
            // so no open menu or crafting state is left over when the death menu shows.
            crossMenu.GetCraftManager().ResetCraftingItems();
            crossMenu.Close();
            chestMenu.Close();

            OnWorldEnding();
            menuManager.OpenMenu((int)EGameMenuId.InGame_Death);
        }

        /// <summary>
        /// Metoda volana po nahrani ulozene hry. Zobrazi napovedu.
        /// </summary>
        public void OnGameLoaded(CCraftingDead.EGameMode pGameMode) {
            // Only forwards to CCraftingDead; InitCoroutine calls it last, once the world is
            // ready.
            CCraftingDead.Instance.OnGameLoaded(pGameMode);
        }

        /// <summary>
        /// Aktualizace viditelnosti bunek s ziskanou vzdalenosti
        /// </summary>
        public void ApplyRenderDistance() {
            // The render distance sets the camera far plane, the number of visible chunks and the
            // fog.
            float renderDistance = CCraftingDead.Instance.settings.RenderDistance;
            playeraCamera3D.farClipPlane = renderDistance;
            // Chunk count is the distance divided by 20, truncated, plus 1. For example 100 gives
            // 6 and 50 gives 3.
            int maxRenderChunks = (int)(renderDistance / 20f) + 1;

            // Level generator
            levelGenerator.SetChunkVisibility(maxRenderChunks);

            // Dynamic world
            chunkRecycler.SetChunkVisibility(maxRenderChunks);

            // World for chunks data
            world.SetChunkVisibility(maxRenderChunks);

            // Fog changes
            RenderSettings.fogStartDistance = renderDistance * 0.5f;
            // Fog starts at half the distance and ends at the far plane, for example 50 to 100 for
            // a distance of 100.
            RenderSettings.fogEndDistance = renderDistance;
        }

        public void ApplySensitivity() {
            var mouseLook = firstPersonController.m_MouseLook;
            // X is 1.5 times the touch setting plus 10, and Y is three quarters of X. A setting of
            // 10 gives X 25 and Y 18.75.
            mouseLook.XSensitivity = CCraftingDead.Instance.settings.TouchSensitivity * 1.5f + 10;
            mouseLook.YSensitivity = mouseLook.XSensitivity * 0.75f;
        }

        /// <summary>
        /// Zastaveni hry pri otevreni menu
        /// </summary>
        /// <param name="pPause"></param>
        public void SetPause(bool pPause) {
            // Repeated calls with the same value do nothing, so sounds, crafting and animations
            // are never paused or resumed twice.
            if (paused == pPause) {
                return;
            }
            
            paused = pPause;
            npcManager.OnPause(pPause);
            
            if (pPause) {
                CCraftingDead.Instance.soundManager.PauseAllSounds();
                crossMenu.GetCraftManager().PauseCrafting();
                crossMenu.GetMeltingManager().PauseMelting();
                handItemController.PauseWeaponAnimation();
            }
            else {
                CCraftingDead.Instance.soundManager.ResumeAllSounds();
                crossMenu.GetCraftManager().ResumeCrafting();
                crossMenu.GetMeltingManager().ResumeMelting();
                handItemController.ResumeWeaponAnimation();
            }

            // Looking is turned on again on every unpause, but movement stays off while any menu,
            // popup or non-pause menu is open.
            firstPersonController.enabled = !pPause;
            if (!pPause) {
                // Unpause && popups exist ||
                // Unpause && is in notPause menu
                if (menuManager.IsActive || menuManager.IsPopupsActive || NonPauseMenuManager.IsInNotPausedMenu) {
                    return;
                }
            }
            
            SetPauseMovement(pPause);
        }

        public void SetPauseMovement(bool pPause) {
            firstPersonController.enabledMove = !pPause;
            if (!pPause) {
                // Touch input is reset on resume so touch state from before the pause does not
                // move the player.
                firstPersonController.touchController.Reset();
            }
        }

        #region Day action mapper
        /// <summary>
        /// The numbers are the int codes the day timer passes to GetDayAction(int).
        /// </summary>
        public enum EDayAction {
            Nothing = 0,
            ShowHelpPack = 1,
            DecreaseFoodHealth = 2,
            RegenerationHealth = 3
        }

        /// <summary>
        /// Get day action
        /// </summary>
        /// <param name="pDayAction"></param>
        /// <returns></returns>
        public Action GetDayAction(int pDayAction) {
            // The int is cast without a check; an unknown code reaches the default case and gets a
            // no-op action.
            return GetDayAction((EDayAction)pDayAction);
        }

        /// <summary>
        /// Get day action
        /// </summary>
        /// <param name="pDayAction"></param>
        /// <returns></returns>
        public Action GetDayAction(EDayAction pDayAction) {
            // Each case returns a closure, so the player state is read when the action runs, not
            // when it is built.
            switch (pDayAction) {
                case EDayAction.ShowHelpPack:
                    return () => {
                        // The help pack popup opens only in survival mode and only when a reward
                        // video is ready.
                        if (CCraftingDead.Instance.adController.isAdForRewardVideoRdy && CCraftingDead.Instance.gameMode == CCraftingDead.EGameMode.SurvivalMode) {
                            CGameController.Instance.menuManager.OpenPopup((int)EGameMenuId.InGame_HelpPack, playSound: false, disableControlls: true);
                        }
                    };

                case EDayAction.DecreaseFoodHealth:
                    return () => {
                        // With food left, one point is used and the food bar pulses once food is
                        // below 20 (20 becomes 19 and pulses). At 0 food the player takes 1 damage
                        // instead.
                        if (playerManager.damageHandler.Food != 0) {
                            playerManager.UpdateFood(-1, true);

                            if (playerManager.damageHandler.Food < 20) {
                                handPicker.InfoPlayerManager.PulseFood();
                            }
                        }
                        else {
                            playerManager.GetDamage(1);
                            handPicker.InfoPlayerManager.PulseHealth();
                            handPicker.InfoPlayerManager.PulseFood();
                        }
                    };

                case EDayAction.RegenerationHealth:
                    return () => {
                        // Below max health, one food buys one health, but only while food is above
                        // 0. At full health only CheckHeartButton runs.
                        if (playerManager.damageHandler.Health != playerManager.damageHandler.MaxHealth) {
                            if (playerManager.damageHandler.Food > 0) {
                                playerManager.UpdateFood(-1, true);

                                if (playerManager.damageHandler.Food < 20) {
                                    handPicker.InfoPlayerManager.PulseFood();
                                }

                                playerManager.UpdateHealth(1, true);
                                handPicker.InfoPlayerManager.PulseHealth();
                            }
                        }
                        else {
                            playerManager.CheckHeartButton();
                        }
                    };
            }
            // EDayAction.Nothing and any unmapped value get an empty action, so callers can always
            // invoke the result.
            return () => { };
        }

        #endregion
    }
    #endregion
}
