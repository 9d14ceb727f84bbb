using UnityEngine;
using UnityEngine.UI;
using SolvoTix;

namespace CraftingDead
{
	public class CFadeImageComponent : CMonoBehaviour 
	{
		#region member variables

		/// <summary>
		/// Povinne. Reference na image, ktery se bude fadeovat
		/// </summary>
		[SerializeField ]
		[Tooltip("Povinne. Reference na image, ktery se bude fadeovat")]
		private Image image = null;
		/// <summary>
		/// Jak dlouho bude trvat
		/// </summary>
		[Tooltip("Jak dlouho bude trvat")]
		[SerializeField ]
		private float fadeDuration;
		/// <summary>
		/// Fade-in target; white with full alpha, so the image ends untinted.
		/// </summary>
		private static readonly Color	whiteColor = new Color(1, 1, 1, 1);
		/// <summary>
		/// The running fade-out, cancelled when the image is shown again.
		/// </summary>
		private LTDescr hideTween;

		#endregion

		#region private functions

		void Awake()
		{
			CAssert.AutoCheck(this);
		}
		
		#endregion

		#region public functions

		/// <summary>
		/// Zobrazi image
		/// </summary>
		public void Show()
		{
			// A fade-out still running would fade and hide it again.
			if (hideTween != null) hideTween.cancel();
			// Alpha is reset here because an earlier HideFade leaves the image at alpha 0.
			SetImageAlpha(1f);

			gameObject.SetActive(true);
		}

		/// <summary>
		/// Zobrazi image s fadovanim
		/// </summary>
		public void ShowFade()
		{
			ShowFade(fadeDuration);
		}

		/// <summary>
		/// Zobrazi image s fadovanim
		/// </summary>
		public void ShowFade(float pSeconds)
		{
			// A fade-out still running would fade and hide it again.
			if (hideTween != null) hideTween.cancel();
			// Alpha is forced to 0 before activating, so the object never flashes at its previous
			// opacity for one frame before the tween starts.
			SetImageAlpha(0f);

			gameObject.SetActive(true);
			// Tweens to opaque white, so any tint set on the image in the editor is replaced by
			// white by the end of the fade.
			LeanTween.color(image.rectTransform, whiteColor, pSeconds);
		}
		
		/// <summary>
		/// Schova image s fadovanim
		/// </summary>
		public void HideFade()
		{
			HideFade(fadeDuration);
		}

		/// <summary>
		/// Schova image s fadovanim
		/// </summary>
		public void HideFade(float pSeconds)
		{
			Color	imgColor	= new Color(1f, 1f, 1f, 0f);
			
			// The object is deactivated only after the tween finishes; calling Hide directly would
			// cut the fade short.
			hideTween = LeanTween.color(image.rectTransform, imgColor, pSeconds);
			hideTween.onComplete = Hide;
		}
		
		/// <summary>
		/// Schova image
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Nastavi alpha image
		/// </summary>
		/// <param name="pAlpha">Alpha od 0 (hide) do 1 (show)</param>
		private void SetImageAlpha(float pAlpha)
		{
			Color	imgColor	= image.color;
			
			imgColor.a	= pAlpha;
			
			image.color	= imgColor;
		}

		#endregion
	}
}
