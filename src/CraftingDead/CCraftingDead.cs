using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CraftingDead
{
    /// <summary>
    /// The app object, kept across scenes: what the main menu chose (world, mode, texture pack,
    /// new or load), the settings, and the services every scene uses.
    /// </summary>
    public class CCraftingDead : CSingleton<CCraftingDead>
    {
        #region types

        /// <summary>
        /// Game modes. Game is the survival game under its other name: one mode, one value.
        /// </summary>
        public enum EGameMode
        {
            SurvivalMode = 0,
            Game = SurvivalMode,
            CreativeMode = 1,
            EditorPoi = 2,
            EditorMap = 3,
        }

        public enum EGameScene
        {
            MainMenu,
            InGame,
        }
        #endregion

        #region fields

        public string worldName;
        public EGameMode gameMode;
        public CTexturePackManager.ETexturePack selectedTexturePack;

        /// <summary>
        /// True loads the save named worldName; false starts a new world under that name.
        /// </summary>
        public bool loadAtStartup;

        public bool firstStartHelpShown;
        public EGameScene actualScene;

        public CGameSettings settings;
        public CStorage storage;
        public CAdController adController;
        public CAnalytics ga;
        public CThreadManager threadManager;
        public CSoundManager soundManager;
        #endregion

        #region methods

        /// <summary>
        /// Kept across scenes; the settings are read and the services made once.
        /// </summary>
        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);

            settings = new CGameSettings();
            firstStartHelpShown = PlayerPrefs.GetInt(nameof(firstStartHelpShown), 0) != 0;
            adController = new CAdController();
            ga = new CAnalytics();
            storage = new CStorage();
            threadManager = new CThreadManager();
        }

        /// <summary>
        /// The work handed to the main thread runs here.
        /// </summary>
        private void Update()
        {
            threadManager.Update();
        }

        public void LoadMainMenuScene()
        {
            actualScene = EGameScene.MainMenu;
            SceneManager.LoadScene("MainMenu");
        }

        /// <summary>
        /// The game scene has its world: options now apply at once.
        /// </summary>
        public void OnGameLoaded(EGameMode pGameMode)
        {
            actualScene = EGameScene.InGame;
            ga.SendLogEvent(new EventHitBuilder().SetEventCategory("Game").SetEventAction("Game Loaded").SetEventLabel(pGameMode.ToString()));
        }

        /// <summary>
        /// Analytics of the rate popup; pMenu is the popup's name.
        /// </summary>
        public void LogRateUsDialogGoStore(string pMenu)
        {
            ga.SendLogEvent(new EventHitBuilder().SetEventCategory("Rate Us").SetEventAction("Go Store").SetEventLabel(pMenu));
        }

        public void LogRateUsDialogClose(string pMenu)
        {
            ga.SendLogEvent(new EventHitBuilder().SetEventCategory("Rate Us").SetEventAction("Close").SetEventLabel(pMenu));
        }
        #endregion
    }
}
