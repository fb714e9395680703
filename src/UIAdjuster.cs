/*
 * Records the screen's width-to-height ratio when the object wakes and when it changes in the
 * inspector, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIAdjuster : MonoBehaviour
{
	protected float _currentAspectRate;
	public float CurrentAspectRate{
		get{ return _currentAspectRate; }
	}
	protected virtual void Awake(){
		AdjustUI ();
	}
	protected virtual void OnValidate(){
		AdjustUI ();
	}
	
	protected virtual void AdjustUI(){
		// The cast keeps the fraction: 1920 / 1080 gives 1.78 instead of 1.
		_currentAspectRate = (float)Screen.width / Screen.height;
	}
}
