/*
 * Reports the device as hacked exactly when CAndroidRoot's root check returns true.
 */
using SolvoTix;
using UnityEngine;

namespace SolvoTix {
    public class CHacker {
        //kontrola rootu
		public static bool IsDeviceHacked()
        {
            bool toReturn = false;
            toReturn = CAndroidRoot.IsDeviceRooted();
            return toReturn;
        }
	}
}
