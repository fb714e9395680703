/*
 * Scales the object uniformly by the screen size rate against the 640x960 reference, capped at 1
 * so it only ever shrinks.
 */
using UnityEngine;

public class ResultCenterUIAdjuster : UIAdjuster {
	protected override void AdjustUI()
	{
		base.AdjustUI();
		var scale = Mathf.Min(1.0f,Config.GetScreenSizeRate(Config.SCREEN_SIZE_640_960));
		transform.localScale = new Vector3(scale,scale,scale);
	}
}
