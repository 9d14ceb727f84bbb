/*
 * Options screen that mirrors the global settings object in its sliders and toggles, and writes
 * every control change straight back. The render-distance slider shows the stored distance divided
 * by ten. A quality preset (0 low, 1 medium, 2 high) moves that slider, and moving the slider by
 * hand marks quality as custom (-1). Changes that affect the running world reach the game
 * controller only when the current scene is InGame.
 */
using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CUIOptionsMenu : CMenuBaseCD
	{
		#region member variables

		/// <summary>
		/// Posuvnik vzdalenosti vykreslovani
		/// </summary>
		[Tooltip("Posuvnik vzdalenosti vykreslovani")]
		[SerializeField]
		private Slider 			renderDistanceSlider;
		/// <summary>
		/// Posuvnik citlivosti otaceni
		/// </summary>
		[SerializeField]
		[Tooltip("Posuvnik citlivosti otaceni")]
		private Slider 			sensitivitySlider;
		/// <summary>
		/// Posuvnik hlasitosti zvuku
		/// </summary>
		[Tooltip("Posuvnik hlasitosti zvuku")]
		[SerializeField]
		private Slider 			soundVolumeSlider;
		/// <summary>
		/// Checkbox povoleni efektu krve
		/// </summary>
		[SerializeField]
		[Tooltip("Checkbox povoleni efektu krve")]
		private Toggle 			bloodEnabled;
		/// <summary>
		/// Checkbox povoleni particle efektu
		/// </summary>
		[SerializeField]
		[Tooltip("Checkbox povoleni particle efektu")]
		private Toggle 			particlesEnabled;
		/// <summary>
		/// Text kvality zobrazeni
		/// </summary>
		[SerializeField]
		[Tooltip("Text kvality zobrazeni")]
		private Text 			qualityText;
		/// <summary>
		/// Reference na tlacitko kvality zobrazeni
		/// </summary>
		[Tooltip("Reference na tlacitko kvality zobrazeni")]
		[SerializeField]
		private CQualityButton 	qualityButton;
		/// <summary>
		/// Text kvality zobrazeni
		/// </summary>
		[SerializeField]
		[Tooltip("Text kvality zobrazeni")]
		private Text 			versionText;
		
		#endregion
		#region properties

		/// <summary>
		/// Zvukovy manager
		/// </summary>
		private CSoundManager soundManager
		{
            // Looked up on every access; no reference is cached.
            get { return CSingleton<CCraftingDead>.Instance.soundManager; }
		}
		
		#endregion
		#region private functions

		void Awake()
		{
			CAssert.AutoCheck(this);

			versionText.text = "v" + Application.version;
		}

        /// <summary>
        /// Runs each time the menu is shown. If the slider's change event is wired to
        /// SliderRenderDistanceMove, assigning its value below sets Quality to -1, so the stored
        /// quality is read first and written back afterwards.
        /// </summary>
        private void OnEnable()
        {
            int     oldQuality  = CSingleton<CCraftingDead>.Instance.settings.Quality;
			
			// This is the inverse of SliderRenderDistanceMove: a stored distance of 80 shows as 8.
			renderDistanceSlider.value	= CSingleton<CCraftingDead>.Instance.settings.RenderDistance / 10f;
			sensitivitySlider.value		= CSingleton<CCraftingDead>.Instance.settings.TouchSensitivity;
			soundVolumeSlider.value		= CSingleton<CCraftingDead>.Instance.settings.MasterVolume;
			bloodEnabled.isOn			= CSingleton<CCraftingDead>.Instance.settings.BloodEnabled;
			particlesEnabled.isOn 		= CSingleton<CCraftingDead>.Instance.settings.ParticlesEnabled;

            CSingleton<CCraftingDead>.Instance.settings.Quality  = oldQuality;

			SetQualityText();
        }
		
		/// <summary>
		/// Prenastavi grafiku podle predsetting
		/// </summary>
		public void SetQualitySettings()
		{
			// Read before the slider moves, because the slider's change handler may overwrite
			// Quality with -1.
			int 	quality	= CSingleton<CCraftingDead>.Instance.settings.Quality;
			
			// Presets map to slider values 3, 8 and 14, which are stored distances of 30, 80 and
			// 140. Any other value, such as -1, leaves the slider as it is.
			switch(quality)
			{
				case 0:
					renderDistanceSlider.value	= 3;
					break;

				case 1:
					renderDistanceSlider.value	= 8;
					break;

				case 2:
					renderDistanceSlider.value	= 14;
					break;
			}

            // Undoes the -1 that the slider change may have set, so the chosen preset is kept.
            CSingleton<CCraftingDead>.Instance.settings.Quality  = quality;

			SetQualityText();
		}

		/// <summary>
		/// Values outside -1 to 2 leave the text unchanged.
		/// </summary>
		private void SetQualityText()
		{
			switch(CSingleton<CCraftingDead>.Instance.settings.Quality)
			{
				case -1:
					qualityText.text	= "Custom";
					break;

				case 0:
					qualityText.text	= "Low";
					break;
					
				case 1:
					qualityText.text	= "Medium";
					break;
					
				case 2:
					qualityText.text	= "High";
					break;
			}
		}
		
		#endregion
		#region public functions

		public void ButtonBack()
		{
			manager.CloseCurrentMenu();
		}

		protected override void OnClose (bool pInterupted)
		{
			// When the manager's base menu is not MainMenu, closing reopens the menu set in
			// menuOnClose. With MainMenu as the base, no follow-up menu opens.
			if(manager.GetBaseMenuId() != (int)EGameMenuId.MainMenu)
				manager.OpenMenu((int)menuOnClose, true, true);
			
			base.OnClose (pInterupted);
		}

		/// <summary>
		/// Pokud je menena delka vykreslovaci vzdalenosti, je ulozena
		/// </summary>
		/// <param name="value">Velikost vykreslovaci vzdalenosti</param>
		public void SliderRenderDistanceMove(float value)
		{
            // The slider value times ten is stored, so 8 becomes 80.
            CSingleton<CCraftingDead>.Instance.settings.RenderDistance = value * 10;
			
			if(CSingleton<CCraftingDead>.Instance.actualScene == CCraftingDead.EGameScene.InGame)
			{
                CSingleton<CGameController>.Instance.ApplyRenderDistance();
				
			}
			
            // Every distance change marks quality as custom. This also fires when a preset or
            // OnEnable moves the slider, which is why both restore Quality afterwards.
            CSingleton<CCraftingDead>.Instance.settings.Quality = -1;
			SetQualityText();
		}

		/// <summary>
		/// Pokud je menena citlivost otaceni
		/// </summary>
		/// <param name="value">Velikost citlivosti otaceni</param>
		public void SliderSensitivityMove(float value)
		{
			CSingleton<CCraftingDead>.Instance.settings.TouchSensitivity	= value;
			
			// Outside the game scene only the stored setting changes.
			if(CSingleton<CCraftingDead>.Instance.actualScene == CCraftingDead.EGameScene.InGame)
			{
				CSingleton<CGameController>.Instance.ApplySensitivity();
			}
		}
		
		/// <summary>
		/// Je menena hodnota hlasitosti
		/// </summary>
		/// <param name="value">Velikost hlasitosti</param>
		public void SliderSoundVolumeMove(float value)
		{
			CSingleton<CCraftingDead>.Instance.settings.MasterVolume	= value;
			// Pushed to the sound manager at once, so the new volume is heard while the slider is
			// dragged.
			soundManager.MasterVolume						= value;
		}

		/// <summary>
		/// Pokud je zapnuty efekt krve
		/// </summary>
		public void ToggleBloodEnabled()
		{
			// Reads the toggle's current state rather than a passed value, so the handler takes no
			// argument.
			CSingleton<CCraftingDead>.Instance.settings.BloodEnabled	= bloodEnabled.isOn;
		}

		/// <summary>
		/// Pokud je zapnuty efekt particlu
		/// </summary>
		public void ToggleParticlesEnabled()
		{
			CSingleton<CCraftingDead>.Instance.settings.ParticlesEnabled	= particlesEnabled.isOn;
			
			// Turning particles off also hides the weather during a game. Turning them on does not
			// bring the weather back here.
			if(!particlesEnabled.isOn && CSingleton<CCraftingDead>.Instance.actualScene == CCraftingDead.EGameScene.InGame)
				CSingleton<CGameController>.Instance.weatherController.HideWeather();
		}

        #endregion
	}
}
