using System;

namespace CraftingDead
{
    /// <summary>
    /// The app's music and its sound volume; kept across scenes with CCraftingDead.
    /// </summary>
    public class CSoundManager : CMonoBehaviour
    {
        public float MasterVolume { get; set; }

        /// <summary>
        /// Sounds that belong to no object in the scene (the menus' clicks).
        /// </summary>
        public CAudioHandle AudioHandle { get; private set; }

        public void PlayMusic(EMusic pMusic)
        {
            throw new NotImplementedException();
        }

        public void PauseAllSounds()
        {
            throw new NotImplementedException();
        }

        public void ResumeAllSounds()
        {
            throw new NotImplementedException();
        }
    }
}
