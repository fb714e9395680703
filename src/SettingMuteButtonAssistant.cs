/*
 * Toggles mute for either the BGM or the sound effects, chosen by a serialized button type, and
 * keeps the button icon in sync. Awake replaces the button's click handlers with the toggle and
 * then appends the click sound. The toggle flips the saved flag, applies it to the matching audio
 * manager and redraws the icon.
 */
using UnityEngine;

public class SettingMuteButtonAssistant : UIButtonAssistant
{
	public enum ButtonType{
		BGM,
		SE
	}

	[SerializeField] private ButtonType _buttonType;

	protected override void Awake(){
		base.Awake ();
		// EventDelegate.Set clears the existing click delegates before adding ChangeSetting, and
		// Add then appends PlaySE so it runs after it.
		EventDelegate.Set (GetComponent<UIButton>().onClick , ChangeSetting);
		EventDelegate.Add(GetComponent<UIButton>().onClick , PlaySE);
	}

	void Start(){
		UpdateIcon ();
	}

	private void ChangeSetting()
	{
		// The bool argument selects BGM (true) or SE (false), for both the load and the save.
		bool isMute = !SingletonMonoBehaviour<SettingDataManager>.Instance.LoadIsMute (_buttonType == ButtonType.BGM);
		SingletonMonoBehaviour<SettingDataManager>.Instance.SaveIsMute (_buttonType == ButtonType.BGM , isMute);

        if(_buttonType == ButtonType.BGM){
			SingletonMonoBehaviour<BGMManager>.Instance.SetIsMute (isMute);
        }else{
			SingletonMonoBehaviour<SEManager>.Instance.SetIsMute (isMute);
        }
		UpdateIcon ();
    }

	private void UpdateIcon()
	{
		bool isMute = SingletonMonoBehaviour<SettingDataManager>.Instance.LoadIsMute (_buttonType == ButtonType.BGM);
        // The icon is the first child's sprite, and each type has its own muted and unmuted sprite
        // names.
        var icon = transform.GetChild(0). GetComponent<UISprite>();
		if(_buttonType == ButtonType.BGM){
			icon.spriteName = isMute ? "button_icon10" : "button_icon8";
        }else{
			icon.spriteName = isMute ? "button_icon9" : "button_icon7";
		}
    }
}
