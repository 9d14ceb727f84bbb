/*
 * Converts to bool by the null reference alone, so a destroyed component still tests true.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
	public class CMonoBehaviour : MonoBehaviour 
	{
		public static implicit operator bool(CMonoBehaviour exists) 
		{
			return !ReferenceEquals(exists, null);
		}
	}
}
