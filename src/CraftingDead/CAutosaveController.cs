using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Saves the game at regular intervals while it is played (CGameController.gameTime, which
    /// stands still while the game is paused).
    /// </summary>
    public class CAutosaveController : CMonoBehaviour
    {
        [Tooltip("Seconds of play between two saves")]
        [SerializeField]
        private float interval = 60f;

        private float nextSave = float.MaxValue;

        public void StartTimer()
        {
            nextSave = CGameController.Instance.gameTime + interval;
        }

        public void StopTimer()
        {
            nextSave = float.MaxValue;
        }

        private void Update()
        {
            if (CGameController.Instance.gameTime >= nextSave)
            {
                StartTimer();
                CCraftingDead.Instance.storage.SaveGame(true, true);
            }
        }
    }
}
