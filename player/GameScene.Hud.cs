using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace CraftingDead.Player
{
    public static partial class GameScene
    {
        /// <summary>The HUD and the screens over it: loading, tooltips, FPS, the commercial break.</summary>
        private static void Hud(CGameController pGame, Transform pCanvas)
        {
            CUIHud hud = pGame.hudMenu;
            CPlayerManager player = pGame.playerManager;
            CInfoPlayerManager info = Make<CInfoPlayerManager>("Info", hud.transform).Set("scaleFactor", 1.3f).Set("pulseTime", 0.2f);
            Text Stat(string pName)
            {
                GameObject icon = Go(pName, info.transform, typeof(Image));
                info.Set(pName.ToLower() + "Icon", icon);
                return Label(icon.transform, "Value", "");
            }
            player.Set("healthText", Stat("Health")).Set("armorText", Stat("Armor")).Set("foodText", Stat("Food"));
            pGame.handPicker.InfoPlayerManager = info;

            CCompass compass = Make<CCompass>("Compass", hud.transform, typeof(Image));
            // The strip is 360 wide, a pixel a degree; the icons are their names.
            ((RectTransform)compass.transform).sizeDelta = new Vector2(360, 16);
            compass.Set("bedIcon", Label(compass.transform, "Bed", "Bed").gameObject).Set("flagIcon", Label(compass.transform, "Flag", "Flag").gameObject);
            compass.GetComponent<Image>().material = new Material(Shader.Find("UI/Compass")) { mainTexture = new Texture2D(360, 16) };
            Text time = Label(hud.transform, "DayTime", "");
            CFadeImageComponent night = Make<CFadeImageComponent>("NightBegins", hud.transform, typeof(Image)).Set("fadeDuration", 1f).Hidden();
            Label(night.transform, "Text", "Night begins");
            pGame.dayController.Set("uiText", time).Set("nightBeginsFadeComponent", night.Set("image", night.GetComponent<Image>()));
            Button pause = Button(hud.transform, "II", hud.ButtonPausaMenuAction);
            // Turns the held block before it is placed.
            Button rotate = Button(hud.transform, "SwitchAxisMode", "Rotate");
            UnityEventTools.AddBoolPersistentListener(rotate.onClick, player.SwitchAxisMode, true);
            hud.Set("hudObjects", new[] { pGame.bottomBar.gameObject, info.gameObject, compass.gameObject, time.gameObject, pause.gameObject, rotate.gameObject });

            CAdHealthController heart = Make<CAdHealthController>("HeartButton", hud.transform, typeof(Image), typeof(Button)).Hidden();
            UnityEventTools.AddVoidPersistentListener(heart.GetComponent<Button>().onClick, heart.ButtonShowAdAction);
            player.healthAdButtonController = heart.Set("healthButton", heart.GetComponent<Button>());
            CHealthSlider health = Make<CHealthSlider>("HealthSlider", hud.transform).Hidden();
            Slider healthBar = Make<Slider>("slider", health.transform);
            healthBar.maxValue = 100;
            player.targetHealthSlider = health.Set("slider", healthBar).Set("text", Make<Text>("text", health.transform));

            pGame.uItemPickedManager = Make<CUIItemPickedManager>("Picked", hud.transform);
            pGame.uItemPickedManager.Set("uiItems", Enumerable.Range(0, 3).Select(i => Make<CUIItemPickedComponent>("Item" + i, pGame.uItemPickedManager.transform, typeof(Image))
                .Set("fadeSpeed", 0.5f).Set("moveYPosition", 40f).Hidden()).ToArray());
            GameObject black = Go("BlackScreen", hud.transform, typeof(Image));
            black.SetActive(false);
            player.Set("painHud", Make<CPainHUD>("Pain", hud.transform, typeof(Image)).Set("cameraTransform", pGame.handPicker.transform))
                .Set("hudFilterController", Make<CFilterController>("Filter", hud.transform, typeof(Image)))
                .Set("blackScreen", black.transform);
            pGame.firstPersonController.touchController = Make<CTouchController>("Touch", hud.transform);

            CTooltipController tooltip = Make<CTooltipController>("Tooltip", pCanvas, typeof(Text));
            pGame.tooltipController = tooltip.Set("tooltipText", tooltip.GetComponent<Text>());
            CDisplayFps fps = Make<CDisplayFps>("Fps", pCanvas, typeof(Text));
            pGame.fpsDisplay = fps.Set("fpsText", fps.GetComponent<Text>());
            pGame.loadingScreen = Make<CUILoadingScreen>("LoadingScreen", pCanvas, typeof(Image));
            pGame.commercialBreakScreen = Make<CUICommercialBreak>("CommercialBreak", pCanvas).Hidden();
        }
    }
}
