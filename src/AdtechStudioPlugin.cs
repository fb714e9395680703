/*
 * Static wrapper that forwards calls to an Android Java bridge class through AndroidJavaClass. The
 * bridge class and the current Unity activity are looked up together on first access to
 * AdtechStudio and cached in static fields. Every public method goes through that property, so the
 * first call of any kind does the lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdtechStudioPlugin : MonoBehaviour
{
	public static AndroidJavaClass
		adtechStudio = null;
		
	private static AndroidJavaObject currentActivity;

	/// <summary>
	/// Lazily creates the bridge; currentActivity is only filled in here, alongside adtechStudio.
	/// </summary>
	public static AndroidJavaClass AdtechStudio {
		get {
			if (adtechStudio == null) {
				AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				currentActivity = player.GetStatic<AndroidJavaObject> ("currentActivity");
				adtechStudio = new AndroidJavaClass ("jp.co.adtechstudio.AdtechStudioSDKUnityBridge");
			}
			
			return adtechStudio;
		}
	}

	public static void initialize ()
	{
		// The property is evaluated before the argument, so currentActivity is already set even on
		// the first call.
		AdtechStudio.CallStatic ("initialize", currentActivity);
	}

	public static void start ()
	{
		AdtechStudio.CallStatic ("start", currentActivity);
	}

	public static void stop ()
	{ 
		AdtechStudio.CallStatic ("stop", currentActivity);
	}

	public static void launchIfNeeded ()
	{
		// Unlike initialize, start and stop, no activity is passed here.
		AdtechStudio.CallStatic ("launchIfNeeded");
	}

	public static void setObject (string key, string val)
	{
		AdtechStudio.CallStatic ("setParam", key, val);
	}

	public static void send (string key)
	{
		AdtechStudio.CallStatic ("sendEvent", key);
	}

	public static void send (string key, string val)
	{
		AdtechStudio.CallStatic ("sendEvent", key, val);
	}

	public static void send (string key, int val)
	{
		AdtechStudio.CallStatic ("sendEvent", key, val);
	}

	public static void send (string key, bool val)
	{
		AdtechStudio.CallStatic ("sendEvent", key, val);
	}

	public static void send (string key, string[] val)
	{
		AdtechStudio.CallStatic ("sendEvent", key, val);
	}

	public static void send (string key, Dictionary<string,string> val)
	{
		// The dictionary is sent as one JSON string to a separate Java method rather than as a
		// native map.
		AdtechStudio.CallStatic ("sendEventJson", key, MiniJSON.Json.Serialize (val));
	}
}
