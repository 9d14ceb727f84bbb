using System;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>
        /// The bottom bar (on the HUD) and the non-pause menus: the cross menu with its armour, crafting, inventory and
        /// melting tabs, and the chest menu with its two grids; the item cells they instantiate are prefabs.
        /// </summary>
        private static void Items(CGameController pGame, GameObject pCanvas)
        {
            CBottomBarManager bar = Make<CBottomBarManager>("BottomBar", pGame.hudMenu.transform);
            Button[] slots = Enumerable.Range(0, 7).Select(i => Button(bar.transform, null, bar.ItemClick, i)).ToArray();
            bar.Set("barItemFrames", slots.Select(s => s.GetComponent<Image>()).ToArray())
                .Set("barItemImages", slots.Select(s => Make<Image>("Item", s.transform)).ToArray())
                .Set("barItemCounters", slots.Select(s => Label(s.transform, "Count", "")).ToArray());
            Button(bar.transform, "Inventory", bar.ItemInventoryClick);
            pGame.bottomBar = bar;

            var menus = Make<CNonPauseMenuManagerCD>("NonPauseMenus", pCanvas.transform);
            pGame.NonPauseMenuManager = menus;
            CCrossMenuManager cross = Make<CCrossMenuManager>("CrossMenu", menus.transform, typeof(CMenuCrossmenuCD), typeof(CBookmarks)).Hidden();
            cross.GetComponent<CMenuCrossmenuCD>().Set("id", ENonpauseMenu.Crossmenu);
            pGame.crossMenu = cross;
            GameObject cell = Cell<CInventoryItemComponent>("InventoryItem", c => c.Select);

            // The tabs show one at a time (CBookmarks).
            CArmorManager armor = Make<CArmorManager>("Armor", cross.transform).Hidden();
            CCraftingManager craft = Make<CCraftingManager>("Crafting", cross.transform).Hidden();
            CInventoryManager inventory = Make<CInventoryManager>("Inventory", cross.transform, typeof(CInventoryMenuScript)).Hidden();
            CMeltingManager melt = Make<CMeltingManager>("Melting", cross.transform).Hidden();
            inventory.inventoryMenuScript = Grid(inventory.GetComponent<CInventoryMenuScript>(), cell);
            GameObject[] tabs = { armor.gameObject, craft.gameObject, inventory.gameObject, melt.gameObject };
            cross.Set("hudRectTransform", pCanvas.transform).Set("hudCanvasScaler", pCanvas.GetComponent<CanvasScaler>()).Set("tabsObject", tabs)
                .Set("craftingManager", craft).Set("armorManager", armor).Set("meltingManager", melt).Set("tabsManager", cross.GetComponent<CBookmarks>().Set("tabs", tabs));
            cross.inventoryManager = inventory;
            Button(cross.transform, "Armour", cross.ArmorClick);
            Button(cross.transform, "Crafting", cross.CraftClick);
            Button(cross.transform, "Inventory", cross.BlockClick);
            Button(cross.transform, "Melting", cross.MeltingClick);
            Button(cross.transform, "Back", cross.ButtonBackToGameAction);

            CArmorItemComponent[] worn = Enum.GetNames(typeof(CConfigArmor.EArmorType)).Select(n => Make<CArmorItemComponent>(n, armor.transform, typeof(Image), typeof(Button))).ToArray();
            foreach (CArmorItemComponent slot in worn)
            {
                slot.IsEquiped = true; // the worn places, as the list's cells are not
                UnityEventTools.AddVoidPersistentListener(slot.GetComponent<Button>().onClick, slot.Select);
            }
            armor.Set("blockManager", inventory).Set("armorItemPrefab", Cell<CArmorItemComponent>("ArmorItem", c => c.Select)).Set("playerArmor", worn)
                .Set("itemsTableTransform", Table(armor.transform)).Set("inventoryItemSpace", 80f).Set("endPosX", 10f);

            GameObject craftCell = Cell<CCraftingItemComponent>("CraftItem", c => c.Select);
            craftCell.GetComponent<CCraftingItemComponent>().Set("itemName", Make<CTextTranslation>("itemName", craftCell.transform, typeof(Text)))
                .Set("abilityIcons", Sprites(4)).Set("sourceIcons", Sprites(2));
            Tabs(craft, Enum.GetValues(typeof(ECraftingTab)).Length, craft.CraftingMenuClick);
            craft.Set("craftItemPrefab", craftCell).Set("craftTableTransform", Table(craft.transform)).Set("craftItemSpace", 90f)
                .Set("resourceList", Enumerable.Range(0, 5).Select(i => Make<CItemSource>("Resource" + i, craft.transform).gameObject).ToArray())
                .Set("productList", Queue<CCraftingItemWaiting>(craft.transform, craft.CraftingItemWaitClick))
                .Set("favoriteButton", Button(craft.transform, "Favourite", craft.SetFavorite)).Set("craftButton", Button(craft.transform, "Craft", craft.CraftingButtonClick));

            GameObject meltCell = Cell<CMeltingItemComponent>("MeltingItem", c => c.Select);
            meltCell.GetComponent<CMeltingItemComponent>().Set("itemName", Make<CTextTranslation>("itemName", meltCell.transform, typeof(Text)));
            Tabs(melt, Enum.GetValues(typeof(EMeltingTab)).Length, melt.MeltingMenuClick);
            melt.Set("meltingItemPrefab", meltCell).Set("meltingTableTransform", Table(melt.transform)).Set("itemSpace", 90f)
                .Set("sourceGO", Make<CItemSource>("Source", melt.transform).gameObject).Set("energyGO", Make<CItemSource>("Energy", melt.transform).gameObject)
                .Set("productGO", Make<CItemSource>("Product", melt.transform).gameObject)
                .Set("productList", Queue<CMeltingItemWaiting>(melt.transform, melt.MeltingItemWaitClick)).Set("meltingButton", Button(melt.transform, "Smelt", melt.MeltingButtonClick));

            CChestMenuManager chest = Make<CChestMenuManager>("ChestMenu", menus.transform, typeof(CNonPauseMenuBaseCD)).Hidden();
            chest.GetComponent<CNonPauseMenuBaseCD>().Set("id", ENonpauseMenu.ChestMenu);
            chest.chestChestMenuScript = Grid(Make<CChestChestMenuScript>("Chest", chest.transform), cell);
            chest.inventoryChestMenuScript = Grid(Make<CInventoryChestMenuScript>("Inventory", chest.transform), cell);
            chest.inventoryMenuScript = chest.chestChestMenuScript;
            chest.Set("inventoryManager", inventory);
            Button(chest.transform, "Back", chest.ButtonBackToGameAction);
            pGame.chestMenu = chest;
        }

        /// <summary>An item cell prefab: a button that selects its item.</summary>
        private static GameObject Cell<T>(string pName, Func<T, UnityAction> pSelect) where T : Component
        {
            GameObject prefab = Prefab(pName, typeof(RectTransform), typeof(Image), typeof(Button), typeof(T));
            ((RectTransform)prefab.transform).sizeDelta = new Vector2(80, 80);
            UnityEventTools.AddVoidPersistentListener(prefab.GetComponent<Button>().onClick, pSelect(prefab.GetComponent<T>()));
            return prefab;
        }

        /// <summary>The table the cells are laid out in: wide enough for several columns.</summary>
        private static RectTransform Table(Transform pParent)
        {
            var table = (RectTransform)Go("Table", pParent).transform;
            table.sizeDelta = new Vector2(800, 400);
            return table;
        }

        private static T Grid<T>(T pScript, GameObject pCell) where T : CInventoryMenuScript
        {
            ((RectTransform)pScript.transform).sizeDelta = new Vector2(400, 400);
            return pScript.Set("inventoryItemPrefab", pCell).Set("itemsTableTransform", Table(pScript.transform)).Set("inventoryItemSpace", 80f).Set("endPosX", 10f);
        }

        /// <summary>A tab button each (frame and icon images), wired to the tab handler with the tab's index.</summary>
        private static void Tabs(Component pManager, int pCount, UnityAction<int> pClick)
        {
            Button[] tabs = Enumerable.Range(0, pCount).Select(i => Button(pManager.transform, null, pClick, i)).ToArray();
            pManager.Set("tabs", tabs.Select(t => t.GetComponent<Image>()).ToArray()).Set("tabsIcon", tabs.Select(t => Make<Image>("Icon", t.transform)).ToArray())
                .Set("tabsFrame", Sprites(2)).Set("tabsIconSelected", Sprites(pCount)).Set("tabsIconNonSelected", Sprites(pCount));
        }

        /// <summary>The six places of the production queue, each a button with its index.</summary>
        private static GameObject[] Queue<T>(Transform pParent, UnityAction<int> pClick) where T : CItemWaiting
        {
            return Enumerable.Range(0, 6).Select(i => { Button b = Button(pParent, null, pClick, i); b.gameObject.AddComponent<T>(); return b.gameObject; }).ToArray();
        }
    }
}
