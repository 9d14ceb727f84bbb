/*
 * Shows one queued crafting slot with a countdown. The slot stores a start time and ProduceTime,
 * so the time left is always start + ProduceTime − now. Update redraws the countdown only while a
 * coroutine is recorded. The multiplier is kept only as text of the form "<n>x" and is parsed back
 * whenever it is read or changed. ResetTimer returns the slot to its empty state, and ProduceTime
 * being 0 marks a slot as unused.
 */
namespace CraftingDead
{
	using SolvoTix;
	using UnityEngine;
	using UnityEngine.Assertions;
	using UnityEngine.UI;

	public class CItemWaiting : CMonoBehaviour
	{
		[SerializeField]
		[Tooltip("Ikona, ktera se nastavi, pokud se na dane pozici nic necrafti")]
		private Sprite itemDefaultIcon;

		[SerializeField]
		[Tooltip("Komponenta ikony, ktera zobrazuje produkt")]
		private Image itemIcon;

		[SerializeField]
		[Tooltip("Jak dlouho se jeste bude craftit")]
		private Text timeText;

		[SerializeField]
		[Tooltip("Kolik se toho bude craftit")]
		private Text multiplier;

		private float time;
		private Coroutine coroutine;

		protected void         Awake()
		{
			// Check if all public fields have been set.
			CAssert.AutoCheck(this);

			this.coroutine   = null;
			this.ProduceTime = 0;
			this.time        = 0;

			this.multiplier.text = string.Empty;
			this.timeText.text = "00:00";
		}

		private void Update()
		{
			// Is there a coroutine.
			if (this.coroutine != null) {
				this.RestTime = this.time + this.ProduceTime - Time.time;
				// Once the time reaches zero the text is not updated, so the last value drawn
				// above zero stays on screen.
				if (this.RestTime > 0) {
					var decimals = (int) ((this.RestTime - (int) this.RestTime) * 100);
					this.timeText.text = ((int) this.RestTime).ToString("00") + ":" + decimals.ToString("00");
				}
			}
		}

		public float ProduceTime { get; private set; }

		public int Amount { get; private set; }

		public float RestTime { get; private set; }

		public void SetParams(SProduct pProduct, int pAmount = 1)
		{
			this.ProduceTime = pProduct.produceTime;
			this.itemIcon.sprite = CConfigBlocks.GetBlockSprite(pProduct.product.blockType);

			var decimals = (int) ((this.ProduceTime - (int) this.ProduceTime) * 100);
			this.timeText.text = ((int) this.ProduceTime).ToString("00") + ":" + decimals.ToString("00");

			// The count is only written into an empty slot. Later SetParams calls keep the
			// existing multiplier, which AddMultiplier and SubMultiplier then adjust.
			if (this.multiplier.text == string.Empty) {
				this.multiplier.text = pAmount + "x";
			}

			this.Amount = pProduct.product.amount;
		}

		public void SetTimer(Coroutine pCoroutine)
		{
			// A coroutine that is already running is stopped first, so at most one is tracked per
			// slot.
			if (this.coroutine != null) {
				CSingleton<CGameController>.Instance.playerManager.StopCoroutine(this.coroutine, false);
			}

			this.time      = Time.time;
			this.coroutine = pCoroutine;
		}

		public bool IsTimerDone()
		{
			// Returns true once the time left is zero or less. This includes a slot that was never
			// set, where ProduceTime is 0.
			return !(this.time + this.ProduceTime - Time.time > 0);
		}

		public void SetItem(CItemWaiting item)
		{
			this.coroutine   = item.coroutine;
			this.Amount      = item.Amount;
			this.ProduceTime = item.ProduceTime;
			this.time        = item.time;

			this.itemIcon.sprite = item.itemIcon.sprite;
			this.timeText.text   = item.timeText.text;
			this.multiplier.text = item.multiplier.text;
		}

		public void PauseTimer()
		{
			CSingleton<CGameController>.Instance.playerManager.StopCoroutine(this.coroutine, false);
			// The time left is held here, as Update reckons it only while the slot is shown.
			this.RestTime  = this.time + this.ProduceTime - Time.time;
			this.coroutine = null;
		}

		public void ResumeTimer(Coroutine pCoroutine)
		{
			this.coroutine = pCoroutine;
			// Works the start time back from the saved time left. For example, with ProduceTime
			// 10, 4 seconds left and a resume at time 100, time becomes 94 and the slot finishes
			// at 104.
			this.time      = Time.time + this.RestTime - this.ProduceTime;
		}

		public bool IsSetTimer()
		{
			return this.ProduceTime > 0;
		}

		// Add or subtract multiplier text
		public void AddMultiplier( int pMultiplier = 1)
		{
			// Cuts off the trailing "x" before parsing. A negative argument lowers the count.
			this.multiplier.text = int.Parse(this.multiplier.text.Substring(0, this.multiplier.text.Length - 1)) + pMultiplier + "x";
		}

		public void SubMultiplier(int pMultiplier = 1)
		{
			int currentMultiplier = int.Parse(this.multiplier.text.Substring(0, this.multiplier.text.Length - 1)) - pMultiplier;

			// Reaching zero or less empties the whole slot and stops its coroutine, instead of
			// showing "0x".
			if (currentMultiplier <= 0) {
				ResetTimer();
				return;
			}

			this.multiplier.text = currentMultiplier + "x";
		}

		public int GetMultiplier()
		{
			if (this.multiplier.text.Length > 0) {
				return int.Parse(this.multiplier.text.Substring(0, this.multiplier.text.Length - 1));
			}
			// Returns -1 when the slot is empty.
			return -1;
		}

		public void ResetTimer(bool pResetTimer = true)
		{
			// When pResetTimer is false, the coroutine keeps running but the slot no longer holds
			// a reference to it.
			if (this.coroutine != null && pResetTimer) {
				CSingleton<CGameController>.Instance.playerManager.StopCoroutine(this.coroutine, false);
			}

			this.coroutine   = null;
			this.time        = Time.time;
			this.ProduceTime = 0;

			this.itemIcon.sprite = this.itemDefaultIcon;
			this.timeText.text   = "00:00";
			this.multiplier.text = string.Empty;
		}
	}
}
