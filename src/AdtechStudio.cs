/*
 * Unity component that, on Start, configures the ad SDK bridge with fixed parameters and then asks
 * it to launch.
 */
using UnityEngine;

public class AdtechStudio : MonoBehaviour
{
		// Use this for initialization
		void Start ()
		{
				AdtechStudioPlugin.initialize ();
				AdtechStudioPlugin.setObject ("dmid", "YOUR_DMID");
				AdtechStudioPlugin.setObject ("cid", "YOUR_CID");
				AdtechStudioPlugin.setObject ("pid", "1");
				AdtechStudioPlugin.setObject ("cpi", "1");
				AdtechStudioPlugin.setObject ("hash", "#dmid+uuid+iu+jb");
				// Called after every setObject call so the launch sees the parameters set above.
				AdtechStudioPlugin.launchIfNeeded ();
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		void OnGUI ()
		{
		}
}
