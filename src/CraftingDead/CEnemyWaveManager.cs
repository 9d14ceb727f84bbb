using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Survival's enemy waves: a wave comes each night, and by day the enemies go home.
    /// </summary>
    public class CEnemyWaveManager
    {
        /// <summary>
        /// Enemies of the first night's wave; each further day brings one more.
        /// </summary>
        private const int C_FIRST_WAVE = 3;

        /// <summary>
        /// How far from the player the wave comes in.
        /// </summary>
        private const float C_MIN_DISTANCE = 10f;
        private const float C_MAX_DISTANCE = 16f;

        /// <summary>
        /// Enemies of the night (zombies) come round the player, each on the top of a random
        /// column (below a tree's crown, on the ground under it).
        /// </summary>
        public void SpawnEnemies()
        {
            CGameController game = CGameController.Instance;
            Vector3 player = game.playerTransform.position;
            for (int i = C_FIRST_WAVE + game.dayController.dayCount - 1; i > 0; --i)
            {
                Vector3 position = player + Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up) * Vector3.forward * Random.Range(C_MIN_DISTANCE, C_MAX_DISTANCE);
                CBlock top = game.world.GetHighestBlock(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.z));
                if (top != null)
                {
                    position.y = top.globalPosition.y + 1;
                    game.npcManager.GenerateRandomNPC(ENpcCategory.Enemy, position, true, true, true);
                }
            }
        }

        /// <summary>
        /// The enemies of the night leave the world (those more likely by night than by day).
        /// </summary>
        public void HideEnemies()
        {
            foreach (CEnemyNpc enemy in CGameController.Instance.npcManager.GetNpcsByType<CEnemyNpc>(true))
            {
                SNpcGeneratorData data = CConfigNPC.npcGeneratorData[enemy.typeOfNpc];
                if (data.nightProbability > data.dayProbability)
                {
                    enemy.Remove();
                }
            }
        }
    }
}
