using System;
using SolvoTix;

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

        public void LoadMainMenuScene()
        {
            throw new NotImplementedException();
        }

        public void OnGameLoaded(EGameMode pGameMode)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Analytics of the rate popup; pMenu is the popup's name.
        /// </summary>
        public void LogRateUsDialogGoStore(string pMenu)
        {
            throw new NotImplementedException();
        }

        public void LogRateUsDialogClose(string pMenu)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
