using UnityEngine;
using CraftingDead.Proto;

namespace CraftingDead
{
	public sealed class CChicken : CFriendlyNpc
	{
		[SerializeField]
		[Tooltip("S jakou pravdepodobnosti snese vejce")]
		private float eggProbability = 0.6f;

		private void Awake()
		{
			base.Awake();
		}

		private void OnEnable()
		{
			base.OnEnable();
		}

		public override void OnDayStart()
		{
			// Rolled once per day start; a value of 0.6 lays an egg on about 60% of days.
			if (alive && Random.value < eggProbability)
			{
				LayEgg();
			}
		}

		private void LayEgg()
		{
		}
	}
}
