using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Players
{
    /// <summary>
    /// A new world started as the start starts it (Game.Start) and played with the start's typed lines (Game.Do).
    /// </summary>
    public abstract class GameTest : EngineTest
    {
        protected CGameController game;
        protected CPlayerManager player;
        protected CWorld world;
        protected Transform body;

        /// <summary>Starts a world and runs it until it is loaded and the help is closed.</summary>
        protected void Start(CCraftingDead.EGameMode pMode = CCraftingDead.EGameMode.SurvivalMode)
        {
            new CGameSettings().RenderDistance = 30f; // two chunks each way
            Random.InitState(0); // a known world
            CraftingDead.Player.Game.Start("Test", false, pMode);
            game = CGameController.Instance;
            player = game.playerManager;
            world = game.world;
            body = game.playerTransform;
            Assert.True(Host.RunUntil(() => player.alive && !game.loadingScreen.gameObject.activeSelf, 600));
            Do("click CMenuBaseCD.buton_CloseActualMenu"); // the help, shown in the survival game
        }

        /// <summary>Runs the typed lines; returns what the last one printed.</summary>
        protected string Do(params string[] pLines)
        {
            string output = null;
            foreach (string line in pLines) output = CraftingDead.Player.Game.Do(line);
            return output;
        }
    }
}
