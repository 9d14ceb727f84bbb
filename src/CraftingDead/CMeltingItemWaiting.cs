/*
 * Tracks one queued melting job: its product, the energy each piece needs, and a queue of fuel
 * batches paid in. MeltItem burns fuel from the front of that queue for each piece and keeps any
 * surplus energy as credit for the next piece. SetItem copies a whole job when the wait queue
 * moves up.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CraftingDead
{
	public class CMeltingItemWaiting : CItemWaiting {
		public EBlockType ProductType { get; private set; }
		public LinkedList<SResource> InsertedEnergy { get; private set; }
		/// <summary>
		/// Energy left over from burnt fuel; it goes negative while a piece still owes energy.
		/// </summary>
		private int actualUsingEnergy;
		private int neededEnergyOnPiece;

		void Awake() {
			this.InsertedEnergy = new LinkedList<SResource>();
			base.Awake();
		}

		public void AddMultiplier(EBlockType pEnergy, int pEnergyAmount, int pMultiplier = 1) {
			this.InsertedEnergy.AddLast(new SResource(pEnergy, pEnergyAmount));
			AddMultiplier(pMultiplier);
		}

		public void SetParams(EBlockType pEnergy, int pEnergyAmount, SProduct pProduct, int pAmount = 1) {
			this.actualUsingEnergy = 0;
			CConfigMelting.meltingCombosEnergy.TryGetValue(pProduct.product.blockType, out this.neededEnergyOnPiece);
			this.InsertedEnergy.AddLast(new SResource(pEnergy, pEnergyAmount));
			this.ProductType = pProduct.product.blockType;
			SetParams(pProduct, pAmount);
		}

		/// <summary>
		/// Walking backwards from Last and adding each entry at the front keeps the source's order.
		/// It also places those entries ahead of any already in this list.
		/// </summary>
		public void SetItem(CMeltingItemWaiting item) {
			this.actualUsingEnergy = item.actualUsingEnergy;
			this.neededEnergyOnPiece = item.neededEnergyOnPiece;
			var iter = item.InsertedEnergy.Last;
			while(iter != null) {
				this.InsertedEnergy.AddFirst(iter.Value);
				iter = iter.Previous;
			}
			this.ProductType = item.ProductType;
			base.SetItem(item);
		}

		public void ResetTimer(bool pResetTimer = true) {
			if(pResetTimer) {
				this.InsertedEnergy.Clear();
			}
			// ProductType is cleared even when pResetTimer is false; only the fuel queue depends
			// on the flag.
			this.ProductType = EBlockType.None;
			base.ResetTimer(pResetTimer);
		}

		public void MeltItem() {
			// Example with 5 energy per piece, fuel worth 2 a unit and a starting balance of 0:
			// the balance goes -5, -3, -1, 1. Three units are burnt and 1 is carried to the next
			// piece, and any batch left empty is dropped.
			this.actualUsingEnergy -= this.neededEnergyOnPiece;
			while(this.actualUsingEnergy < 0) {
				int energy;
				SResource storedEnergy = this.InsertedEnergy.First.Value;

				CConfigMelting.meltingEnergy.TryGetValue(storedEnergy.blockType, out energy);
				if(storedEnergy.amount > 0) {
					this.actualUsingEnergy += energy; // only a unit in stock gives energy
					--storedEnergy.amount;
					this.InsertedEnergy.RemoveFirst();
					this.InsertedEnergy.AddFirst(storedEnergy);
				} else {
					this.InsertedEnergy.RemoveFirst();
				}	
			}
		}
	}
}
