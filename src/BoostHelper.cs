/*
 * One-time initialization guard that only logs a message on its first call.
 */
using UnityEngine;

public static class BoostHelper
{
	private static bool _isInitialized = false;

	static BoostHelper()
	{
	
	}

	public static void Init()
	{
		if (_isInitialized) {
			return;
		}
		
		_isInitialized = true;
		
		Debug.Log("AdtechStudioPlugin 初期化");
	}
}
