/*
 * Calls into Android Java code through Unity's AndroidJavaClass. Each method creates a new handle
 * to the same Java class and returns the boolean result of one of its static, argument-free
 * methods. Only IsDeviceRooted is called elsewhere here, by CHacker.
 */
using SolvoTix;
using UnityEngine;

namespace SolvoTix
{
	public class CAndroidRoot {
		//metoda, co vraci jestli je device rootnuty
		public static bool IsDeviceRooted(){
			// The Java method is looked up by its name at run time, so a name that does not match
			// the Java side fails only when the call runs.
			var au = new AndroidJavaClass("com.aldagames.c.d");
			return au.CallStatic<bool>("e");
		}
		
		//root metoda 1
		public static bool CheckRootMethod1(){
			var au = new AndroidJavaClass("com.aldagames.c.d");
			return au.CallStatic<bool> ("a");
		}
		
		//root metoda 2
		public static bool CheckRootMethod2(){
			var au = new AndroidJavaClass("com.aldagames.c.d");
			return au.CallStatic<bool> ("b");
		}
		
		//root metoda 3
		public static bool CheckRootMethod3(){
			var au = new AndroidJavaClass("com.aldagames.c.d");
			return au.CallStatic<bool> ("c");
		}
		
		//root metoda 4
		public static bool CheckRootMethod4(){
			var au = new AndroidJavaClass("com.aldagames.c.d");
			return au.CallStatic<bool> ("d");
		}
	}
}
