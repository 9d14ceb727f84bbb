/*
 * The jailbreak flag is a constant, and its getter always returns false.
 */
using SolvoTix;
using UnityEngine;

namespace SolvoTix
{
    public class CJBDetect
    {
		public static bool hasJailbreak { get { return false; } }
	}
}
