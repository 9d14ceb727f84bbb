/*
 * Builds a menu manager over four bare menus and checks how it stacks menus and popups, fires its
 * first-open and last-close events, and reports screens to analytics. TestMenuManager writes each
 * event, with the state it sees, into the same log as each reported screen, so the tests can
 * compare the full order at the end. ReopeningMenu opens the pause menu from its own close, which
 * covers a close that starts another open.
 */
using System.Collections.Generic;
using CraftingDead.Tests.SolvoTix;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Menus
{
    /// <summary>Logs the four events with the state they see, and the screens sent to analytics.</summary>
    public class TestMenuManager : CMenuManager
    {
        /// <summary>
        /// Screen names and event lines, in the order they arrive.
        /// </summary>
        public readonly List<string> log = new List<string>();

        private void Awake()
        {
            Init();
            // Each handler logs IsActive or IsPopupsActive as read while the event fires.
            OnFirstMenuOpend += () => log.Add("menus " + IsActive);
            OnAllMenusClosed += () => log.Add("menus " + IsActive);
            OnFirstPopupsOpen += () => log.Add("popups " + IsPopupsActive);
            OnAllPopupsClosed += () => log.Add("popups " + IsPopupsActive);
            // The analytics hook writes each reported screen name into the same log.
            SetGoogleAnalytics(screen => log.Add(screen));
        }
    }

    /// <summary>Reopens the pause menu while it is being closed, as the options menu does in game.</summary>
    public class ReopeningMenu : CMenuBaseCD
    {
        /// <summary>
        /// This open of the pause menu runs while the options menu is being closed.
        /// </summary>
        protected override void OnClose(bool pInterupted) { manager.OpenMenu((int)EGameMenuId.InGame_Pausa, true, true); }
    }

    public class MenuManagerTests : EngineTest
    {
        private readonly Dictionary<EGameMenuId, CMenuBase> menus = new Dictionary<EGameMenuId, CMenuBase>();

        private TestMenuManager Build()
        {
            var root = new GameObject("Menus");
            // Messages are deferred while the four menus and the manager are added.
            using (Host.DeferMessages())
            {
                Add<CMenuBaseCD>(root, EGameMenuId.InGame_Pausa);
                Add<ReopeningMenu>(root, EGameMenuId.InGame_Options);
                Add<CMenuPopupCD>(root, EGameMenuId.InGame_RateUs);
                Add<CMenuPopupCD>(root, EGameMenuId.InGame_HelpPack);
                return root.AddComponent<TestMenuManager>();
            }
        }

        private void Add<T>(GameObject pRoot, EGameMenuId pId) where T : CMenuBase
        {
            var menu = new GameObject(pId.ToString()).AddComponent<T>();
            menu.transform.SetParent(pRoot.transform, false);
            // The menu's id field is set by name, and the menu is recorded for the Shown checks.
            Fields.Set(menu, "id", pId);
            menus[pId] = menu;
        }

        private bool Shown(EGameMenuId pId) { return menus[pId].gameObject.activeSelf; }

        [Fact]
        public void MenusStackPopupsGoFirstAndEventsFireOnFirstOpenAndLastClose()
        {
            TestMenuManager manager = Build();
            Assert.DoesNotContain(menus.Values, m => m.gameObject.activeSelf);

            manager.OpenMenu((int)EGameMenuId.InGame_Pausa);
            manager.OpenMenu((int)EGameMenuId.InGame_Options);
            // Options covers the pause menu, so only the top menu stays shown.
            Assert.False(Shown(EGameMenuId.InGame_Pausa));
            Assert.True(Shown(EGameMenuId.InGame_Options));

            int closed = 0;
            // Popups show over the current menu without hiding it. Only RateUs counts its closes.
            CMenuBase rate = manager.OpenPopup((int)EGameMenuId.InGame_RateUs, false, true);
            rate.OnMenuClose += () => closed++;
            manager.OpenPopup((int)EGameMenuId.InGame_HelpPack, false, true);
            Assert.Same(menus[EGameMenuId.InGame_RateUs], rate);
            Assert.True(Shown(EGameMenuId.InGame_Options) && Shown(EGameMenuId.InGame_RateUs) && Shown(EGameMenuId.InGame_HelpPack));

            // The two closes take the popups first, the last opened closing first. "popups False"
            // is logged only once both are gone.
            manager.CloseCurrentMenu();
            manager.CloseCurrentMenu();
            Assert.Equal(1, closed);
            Assert.False(manager.IsPopupsActive);
            Assert.True(Shown(EGameMenuId.InGame_Options));

            // Options closes, reopens the pause menu from its OnClose: no event, the pause menu shows.
            manager.CloseCurrentMenu();
            // The pause menu reopened from OnClose is shown and the menus stay active. The log
            // gains neither a "menus False" line nor a second pause screen.
            Assert.True(Shown(EGameMenuId.InGame_Pausa));
            Assert.False(Shown(EGameMenuId.InGame_Options));
            Assert.True(manager.IsActive);

            manager.CloseCurrentMenu();
            Assert.False(manager.IsActive);
            // In the expected order, each screen name comes before the event its open fires, and
            // Options and HelpPack fire no event.
            Assert.Equal(new[] { "InGame_Pausa", "menus True", "InGame_Options", "InGame_RateUs", "popups True",
                "InGame_HelpPack", "popups False", "menus False" }, manager.log);
        }

        [Fact]
        public void ClosingTheOnlyMenuThatReopensAnotherKeepsTheMenusOpen()
        {
            TestMenuManager manager = Build();
            // Options is the only menu open, yet closing it opens the pause menu, so no close
            // event fires in between.
            manager.OpenMenu((int)EGameMenuId.InGame_Options);
            manager.CloseMenu((int)EGameMenuId.InGame_Options);
            Assert.True(Shown(EGameMenuId.InGame_Pausa));

            // Closing from the menu itself empties the stack and fires the close event.
            menus[EGameMenuId.InGame_Pausa].CloseThisMenu();
            Assert.False(Shown(EGameMenuId.InGame_Pausa));
            Assert.Equal(new[] { "InGame_Options", "menus True", "InGame_Pausa", "menus False" }, manager.log);
        }
    }
}
