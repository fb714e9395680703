/*
 * Closes TargetWindow when clicked, and allows the click only when the screen matches and the
 * window is open.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class WIndowCloseButtonAssistant : UIButtonAssistant {
	public Window TargetWindow;

	protected override void Awake ()
	{
		base.Awake ();
		// TargetWindow must already be assigned when Awake runs.
		EventDelegate.Add (GetComponent<UIButton> ().onClick, TargetWindow.Close);
	}

	protected override void Update ()
	{
		base.Update ();
		// The base class sets the screen-match check first, and this line then narrows it to an
		// open window.
		_isEnabled=_isEnabled && TargetWindow.IsOpen;
	}
}
