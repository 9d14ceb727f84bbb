namespace CraftingDead
{
    /// <summary>
    /// Menus and popups that pause the game. The code also opens some of them by number (7 pause,
    /// 14 death, 15 first-start help, 26 rate popup, 27 help pack), so the values are fixed.
    /// </summary>
    public enum EGameMenuId
    {
        None = 0,
        MainMenu = 1,
        InGame_Pausa = 7,
        InGame_Options = 8,
        InGame_LoadGame = 9,
        InGame_RenameGame = 10,
        InGame_Death = 14,
        InGame_Help = 15,
        Promo = 20,
        InGame_RateUs = 26,
        InGame_HelpPack = 27,
    }
}
