using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// The app's music and its sound volume; kept across scenes with CCraftingDead. Holds the
    /// clips that every CAudioHandle plays.
    /// </summary>
    public class CSoundManager : CMonoBehaviour
    {
        #region fields

        [Tooltip("Zdroj hudby")]
        [SerializeField]
        private AudioSource musicSource;

        [Tooltip("Jeden zvuk na kazdou hodnotu EPlayerSound, EOthersSound, EAmbientSound a EMusic, pojmenovany po ni")]
        [SerializeField]
        private AudioClip[] clips;
        #endregion

        #region properties

        /// <summary>
        /// The volume of every sound (the listener's).
        /// </summary>
        public float MasterVolume
        {
            get { return AudioListener.volume; }
            set { AudioListener.volume = value; }
        }

        /// <summary>
        /// Sounds that belong to no object in the scene (the menus' clicks).
        /// </summary>
        public CAudioHandle AudioHandle { get; private set; }
        #endregion

        #region methods

        void Awake()
        {
            AudioHandle = new CAudioHandle(gameObject);
            MasterVolume = CSingleton<CCraftingDead>.Instance.settings.MasterVolume;
        }

        public void PlayMusic(EMusic pMusic)
        {
            musicSource.clip = GetClip(pMusic);
            musicSource.loop = true;
            musicSource.Play();
        }

        /// <summary>
        /// Pauses every sound but those played with pIgnorePause.
        /// </summary>
        public void PauseAllSounds()
        {
            AudioListener.pause = true;
        }

        public void ResumeAllSounds()
        {
            AudioListener.pause = false;
        }

        /// <summary>
        /// The clip named after pSound; null, with a warning, when there is none.
        /// </summary>
        public AudioClip GetClip(Enum pSound)
        {
            AudioClip clip = clips == null ? null : Array.Find(clips, c => c != null && c.name == pSound.ToString());
            if (clip == null)
                CDebug.LogWarning("No sound " + pSound);
            return clip;
        }
        #endregion
    }
}
