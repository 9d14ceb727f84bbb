/*
 * Unity asset, created from the editor's Configs menu, that holds a list of level-and-bet pairs
 * and names its own resource path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace CraftingDead
{
	[CreateAssetMenu(fileName = "BetsConfig", menuName = "Configs/BetsConfig")]
	public class BetsConfig : ScriptableObject
	{
		#region member variables

		[Serializable]
		public struct Bet
		{
			public Bet(int level, int bet)
			{
				this.level	= level;
				this.bet	= bet;
			}
			public int	level;
			public int	bet;
		}
		public List<Bet> bets	= new List<Bet>();

		#endregion
		#region properties

		public static string AssetPath
		{
			get
			{
				// The class name is appended to the folder, giving "Configs/Bets/BetsConfig".
				return "Configs/Bets/" + typeof(BetsConfig).Name;
			}
		}

		#endregion
	}
}
