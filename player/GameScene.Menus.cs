using System;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>The in-game menus and popups under their manager, hidden until opened, with their buttons wired.</summary>
        private static void Menus(CGameController pGame, Transform pCanvas)
        {
            // No base menu in game: closing the options reopens the pause menu.
            Transform menus = (pGame.menuManager = Make<CInGameMenuManager>("Menus", pCanvas).Set("baseMenuId", EGameMenuId.None)).transform;

            CUIPausaMenu pause = Menu<CUIPausaMenu>(menus, EGameMenuId.InGame_Pausa, "Paused");
            Button(pause.transform, "Back to game", pause.ButtonBackToGameAction);
            Button(pause.transform, "Options", pause.ButtonOptionsMenuAction);
            Button(pause.transform, "Rename", pause.ButtonRenameGameMenuAction);
            Button(pause.transform, "Save and quit", pause.ButtonBackToMainMenuAction);

            CUIOptionsMenu options = Menu<CUIOptionsMenu>(menus, EGameMenuId.InGame_Options, "Options").Set("menuOnClose", EGameMenuId.InGame_Pausa);
            options.Set("renderDistanceSlider", Slider(options.transform, "Render distance", 2, 14, options.SliderRenderDistanceMove))
                .Set("sensitivitySlider", Slider(options.transform, "Sensitivity", 1, 20, options.SliderSensitivityMove))
                .Set("soundVolumeSlider", Slider(options.transform, "Volume", 0, 1, options.SliderSoundVolumeMove))
                .Set("bloodEnabled", Toggle(options.transform, "Blood", options.ToggleBloodEnabled))
                .Set("particlesEnabled", Toggle(options.transform, "Particles", options.ToggleParticlesEnabled));
            CQualityButton quality = Make<CQualityButton>("Quality", options.transform);
            quality.Set("optionsMenu", options).Set("previousButton", Button(quality.transform, "Previous", "<")).Set("nextButton", Button(quality.transform, "Next", ">"))
                .Set("componentTextKeys", new[] { "Options.Quality.Low", "Options.Quality.Medium", "Options.Quality.High" });
            options.Set("qualityButton", quality);
            Button(options.transform, "Back", options.ButtonBack);

            CUIRenameMenu rename = Menu<CMenuBaseCD>(menus, EGameMenuId.InGame_RenameGame, "Rename the world", typeof(CUIRenameMenu)).GetComponent<CUIRenameMenu>();
            InputField field = Make<InputField>("Name", rename.transform);
            rename.Set("inputField", field);
            field.textComponent = Label(field.transform, "Text", "");
            Button(rename.transform, "Rename", rename.ButtonRenameGameAction);
            Button(rename.transform, "Cancel", rename.ButtonBackToGameAction);

            CUIDeathMenu death = Menu<CMenuBaseCD>(menus, EGameMenuId.InGame_Death, "You died", typeof(CUIDeathMenu)).GetComponent<CUIDeathMenu>();
            Button(death.transform, "Respawn", death.ButtonRespawnAction);
            Button(death.transform, "Save and quit", death.ButtonBackToMainMenuAction);

            CMenuBaseCD help = Menu<CMenuBaseCD>(menus, EGameMenuId.InGame_Help, "How to play");
            Label(help.transform, "Text", "Gather wood, craft tools and a shelter, and survive the nights.");
            Button(help.transform, "OK", help.buton_CloseActualMenu);

            CRateMenuPopup rate = Menu<CRateMenuPopup>(menus, EGameMenuId.InGame_RateUs, "Do you like the game? Rate it!");
            Button(rate.transform, "Rate", rate.ButtonRate);
            Button(rate.transform, "Later", rate.ButtonLater);

            CUIHelpPack pack = Menu<CMenuPopupCD>(menus, EGameMenuId.InGame_HelpPack, "A help pack for a video", typeof(CUIHelpPack)).GetComponent<CUIHelpPack>();
            pack.Set("itemsImage", new[] { Make<Image>("Item0", pack.transform), Make<Image>("Item1", pack.transform) })
                .Set("itemsAmount", new[] { Label(pack.transform, "Amount0", ""), Label(pack.transform, "Amount1", "") })
                .Set("itemsMinAmount", new[] { 2, 4 }).Set("itemsMaxAmount", new[] { 5, 16 })
                .Set("itemsBlockType", new[] { EBlockType.None, EBlockType.StoneArrow }).Set("itemsBlockCategory", new[] { EBlockCategory.Food, EBlockCategory.None });
            Button(pack.transform, "Watch", pack.OkButton);
            Button(pack.transform, "No, thanks", pack.NoButton);
        }

        private static T Menu<T>(Transform pManager, EGameMenuId pId, string pTitle, params Type[] pMore) where T : CMenuBase
        {
            T menu = Make<T>(pId.ToString(), pManager, pMore).Set("id", pId).Hidden();
            Label(menu.transform, "Title", pTitle);
            return menu;
        }

        private static Slider Slider(Transform pParent, string pLabel, float pMin, float pMax, UnityAction<float> pMove)
        {
            Slider slider = Make<Slider>(pMove.Method.Name, pParent);
            slider.minValue = pMin;
            slider.maxValue = pMax;
            slider.wholeNumbers = pMax > 1;
            Label(slider.transform, "Text", pLabel);
            UnityEventTools.AddPersistentListener(slider.onValueChanged, pMove);
            return slider;
        }

        private static Toggle Toggle(Transform pParent, string pLabel, UnityAction pToggle)
        {
            Toggle toggle = Make<Toggle>(pToggle.Method.Name, pParent);
            Label(toggle.transform, "Text", pLabel);
            UnityEventTools.AddVoidPersistentListener(toggle.onValueChanged, pToggle);
            return toggle;
        }
    }
}
