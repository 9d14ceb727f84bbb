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

		/// <summary>
		/// The egg lies beside the chicken (behind it, or where it stands when that is taken), as
		/// a block that the player breaks to collect it.
		/// </summary>
		private void LayEgg()
		{
			CWorld world = CGameController.Instance.world;
			CPosition3 position = (CPosition3)(transform.position + Vector3.up * 0.1f - transform.forward);
			if (world.GetBlock(position) != null)
			{
				position = (CPosition3)(transform.position + Vector3.up * 0.1f);
			}
			if (world.GetBlock(position) == null)
			{
				world.CreateBlock(EBlockType.Egg, position, SDirectionInfo.defaultDirection, ESource.PlayerGod);
			}
		}
	}
}
