/*
 * Tracks a window's open state and shows or hides it. Open and Close use a 0.2 s alpha tween, with
 * Open waiting 0.3 s before it starts. SoonOpen and SoonClose set the panel's alpha straight away.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
	protected bool _isOpen;
	public bool IsOpen{
		get{return _isOpen;}
	}
	public virtual void Open(){
		TweenAlpha.Begin (this.gameObject, 0.2f, 1f);
		GetComponent<TweenAlpha> ().delay = 0.3f;
		// IsOpen changes as soon as this is called, not when the fade finishes.
		_isOpen = true;
	}

	public virtual void Close(){
		TweenAlpha.Begin (this.gameObject, 0.2f, 0f);
		GetComponent<TweenAlpha> ().delay = 0f;
		_isOpen = false;
	}
	
	public virtual void SoonOpen(){
		_isOpen = true;
		GetComponent<UIPanel> ().alpha = 1f;
	}

	public virtual void SoonClose(){
		_isOpen = false;
		GetComponent<UIPanel> ().alpha = 0f;
	}
}
