/*
 * Music and sound settings kept as static ints, readable without an instance.
 */
using UnityEngine;

public class Context : MonoBehaviour
{
		public static int musicSetting;
		public static int soundSetting;
	
}
