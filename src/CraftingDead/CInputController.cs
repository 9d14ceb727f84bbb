/*
 * Reads the Escape key every frame and routes it through the game menus. An open menu is closed
 * first. Outside the editor modes, an open chest or cross menu is toggled, and otherwise the pause
 * menu opens. In the editor modes Escape does nothing unless a menu is open. The editor mode check
 * uses CConfigDebug's game mode, read once in Start.
 */
using SolvoTix;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CraftingDead {
    /// <summary>
    /// Trida starajici se o vyuziti hardware hry
    /// </summary>
    public class CInputController : CMonoBehaviour {
        #region Public properties
        [Tooltip("Reference na skript zpristupnujici funkcionalitu rychleho staveni v editoru")]
        [SerializeField]
        CFastBuild fastBuilder;
        #endregion

        #region Private properties
        bool isCounterCraftScene;
        bool isInEditorMode;
        #endregion

        #region Unity methods
        void Start() {
            isCounterCraftScene = SceneManager.GetActiveScene().name == "MainGameCS";
            // Read once here, so a change to the debug game mode later is not seen.
            isInEditorMode =
                CConfigDebug.Instance.gameMode == CCraftingDead.EGameMode.EditorMap || CConfigDebug.Instance.gameMode == CCraftingDead.EGameMode.EditorPoi;
        }

        void Update() {
            ProcessKeyboard();
        }

        void ProcessKeyboard() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                // Closing a menu takes priority over every other Escape action.
                if (CGameController.Instance.menuManager.IsInAnyMenu) {
                    CGameController.Instance.menuManager.CloseCurrentMenu();
                }
                else if (!isInEditorMode) {
                    // The chest menu is checked before the cross menu; whichever non-pause menu is
                    // open is toggled shut instead of opening the pause menu.
                    if (CGameController.Instance.NonPauseMenuManager.IsInNotPausedMenu) {
                        if (CGameController.Instance.NonPauseMenuManager.IsInChestMenu) {
                            CGameController.Instance.chestMenu.ToogleMenu();
                        }
                        else {
                            CGameController.Instance.crossMenu.ToogleMenu();
                        }
                    }
                    else {
                        CGameController.Instance.menuManager.OpenMenu((int)EGameMenuId.InGame_Pausa);
                    }
                }
            }
        }
        #endregion
    }
}
