/*
 * Holds build switches as public static booleans with fixed values, set for Android with streaming
 * assets on. They do not follow the real build target, and any code can change them at runtime.
 */
using UnityEngine; 

public class GloabDefineForLua : MonoBehaviour {

	public static bool IS_DEBUG = false;

	public static bool IS_STAND_ALONE = false;

	public static bool USE_FUTURE_SERVER = false;
	public static bool IS_PRODUCT = false;

	public static bool USE_SNS_SHARE = false;
	
	public static bool IS_AUGAME = false;
	
	public static bool IS_FORMEDIA = false;
	
	public static bool UNITY_EDITOR = false;

	public static bool UNITY_ANDROID = true;

	public static bool UNITY_IPHONE = false;

	public static bool USE_IAP = false;

	public static bool USE_AD = false;

	public static bool USE_STREAMING_ASSETS = true;

	public static bool NO_GPGS = true;
	
	public static bool IS_USE_SDK = true;
}
