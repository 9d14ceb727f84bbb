using System;
using SolvoTix;
using UnityEngine;

namespace CraftingDead
{
    /// <summary>
    /// Plays the game's sounds from one object, with the sound manager's clips: one source for
    /// the sounds that pause with the game, one for those that play on in the menus.
    /// </summary>
    public class CAudioHandle
    {
        private GameObject owner;
        private AudioSource source;
        private AudioSource sourceIgnorePause;

        public CAudioHandle(GameObject pOwner)
        {
            owner = pOwner;
        }

        public void PlaySound(EPlayerSound pSound, bool pLoop = false, bool pIgnorePause = false)
        {
            Play(pSound, pLoop, pIgnorePause);
        }

        public void PlaySound(EOthersSound pSound, bool pLoop = false, bool pIgnorePause = false)
        {
            Play(pSound, pLoop, pIgnorePause);
        }

        public void PlaySound(EAmbientSound pSound)
        {
            Play(pSound, false, false);
        }

        /// <summary>
        /// A looped sound takes the source's clip; any other plays once over it.
        /// </summary>
        private void Play(Enum pSound, bool pLoop, bool pIgnorePause)
        {
            AudioClip clip = CSingleton<CCraftingDead>.Instance.soundManager.GetClip(pSound);
            if (clip == null)
                return;

            AudioSource audio = pIgnorePause ? sourceIgnorePause : source;
            if (audio == null)
            {
                audio = owner.AddComponent<AudioSource>();
                audio.playOnAwake = false;
                audio.ignoreListenerPause = pIgnorePause;
                if (pIgnorePause)
                    sourceIgnorePause = audio;
                else
                    source = audio;
            }

            if (pLoop)
            {
                audio.clip = clip;
                audio.loop = true;
                audio.Play();
            }
            else
            {
                audio.PlayOneShot(clip);
            }
        }
    }
}
