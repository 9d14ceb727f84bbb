using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CFadeTextComponent : CMonoBehaviour 
	{
		#region member variables

		/// <summary>
		/// Nastavi text, ktery se bude fadovat
		/// </summary>
		[SerializeField ]
		[Tooltip("Nastavi text, ktery se bude fadovat")]
		private Text text = null;
		/// <summary>
		/// Jak dlouho bude trvat fadovani
		/// </summary>
		[SerializeField ]
		[Tooltip("Jak dlouho bude trvat fadovani")]
		private float fadeDuration = 0;
		/// <summary>
		/// The running fade-out, cancelled when the text is shown again.
		/// </summary>
		private LTDescr hideTween;

		#endregion

		#region public functions

		/// <summary>
		/// Zobrazi text
		/// </summary>
		public void Show()
		{
			// A fade-out still running would fade and hide it again.
			if (hideTween != null) hideTween.cancel();
			// Restores full alpha, which a previous HideFade leaves at 0.
			SetTextAlpha(1f);

			gameObject.SetActive(true);
		}

		/// <summary>
		/// Zobrazi text s fadovanim
		/// </summary>
		public void ShowFade()
		{
			ShowFade(fadeDuration);
		}

		/// <summary>
		/// Zobrazi text s fadovanim
		/// </summary>
		public void ShowFade(float pSeconds)
		{
			// A fade-out still running would fade and hide it again.
			if (hideTween != null) hideTween.cancel();
			// Starts fully transparent so the fade-in always runs from 0 whatever alpha the text
			// was left at.
			SetTextAlpha(0f);

			gameObject.SetActive(true);
			// The target colour is white, so any editor colour on the text is lost after the first
			// fade-in.
			LeanTween.textColor(text.rectTransform, new Color(1f, 1f, 1f, 1f), pSeconds);
		}
		
		/// <summary>
		/// Schova text s fadovanim
		/// </summary>
		public void HideFade()
		{
			HideFade(fadeDuration);
		}

		/// <summary>
		/// Schova text s fadovanim
		/// </summary>
		public void HideFade(float pSeconds)
		{
			// Hide runs from onComplete so the text stays active until the fade-out has finished.
			hideTween = LeanTween.textColor(text.rectTransform, new Color(1f, 1f, 1f, 0f), pSeconds);
			hideTween.onComplete = Hide;
		}
		
		/// <summary>
		/// Schova text
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Nastavi alpha textu
		/// </summary>
		/// <param name="pAlpha">Alpha od 0 (hide) do 1 (show)</param>
		private void SetTextAlpha(float pAlpha)
		{
			Color	textColor	= text.color;
			
			textColor.a	= pAlpha;
			
			text.color	= textColor;
		}

		#endregion
	}
}
