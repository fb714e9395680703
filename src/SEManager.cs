/*
 * Sound effect player built on AudioManager. It sets up 30 non-looping sources at volume 1 from
 * Audio/SE, then plays clips round-robin across them, optionally after a delay and at a given
 * pitch.
 */
using UnityEngine;
using System.Linq;

public class SEManager : AudioManager<SEManager>
{

	private int _currentAudioSourceNo;

	protected override void Awake ()
	{
		_audioDirectoryPath = "Audio/SE";

		_audioSourceNum = 30;
		_volumeDefult = 1f;
		_isLoop = false;
		base.Awake ();
	}

	//SEの再生
	public void PlaySE (string seName, float delay = 0f, float pitch = 1f)
	{
		// Empty names and names not in the loaded clip dictionary are logged and ignored.
		if (string.IsNullOrEmpty (seName)) {
			Debug.Log ("SE名空です。");
			return;
		}

		if (!_audoClipDic.ContainsKey (seName)) {
			Debug.Log (seName + "という名前のSEがありません");
			return;
		}

		// A delay of zero plays at once. Any other value schedules PlayDelaySE through the
		// DelayMethod coroutine with the same name and pitch.
		if (delay == 0f) {
			PlayDelaySE (seName, pitch);
		} else {
			StartCoroutine (this.DelayMethod (delay, PlayDelaySE, seName, pitch));
		}
	}

	//遅延再生
	private void PlayDelaySE (string seName, float pitch)
	{
		// Mute is checked at play time, so a delayed effect is dropped if mute turned on while it
		// was waiting.
		if (_isMute) {
			return;
		}

		// Sources are used in turn. With 30 sources, the 31st play reuses source 0 and cuts off
		// whatever that source was still playing.
		Play (_audioSourceList [_currentAudioSourceNo], pitch, seName);
		_currentAudioSourceNo++;

		if (_currentAudioSourceNo == _audioSourceList.Count) {
			_currentAudioSourceNo = 0;
		}
	}

	void Play (AudioSource seSource, float pitch, string seName)
	{
		seSource.pitch = pitch;
		seSource.clip = _audoClipDic [seName];
		seSource.Play ();
	}

	public void StopSE (string seName)
	{
		foreach (AudioSource aud in _audioSourceList) {
			if (aud.clip == null) {
                continue;
            }

           // Only sources whose current clip's name equals seName are stopped. Sources with no
           // clip are skipped.
           if (aud.clip.name == seName )
			{
				Debug.Log ("stop");
				aud.Stop ();
			}
		}
	}

	protected override bool IsBGM ()
	{
		return false;
	}
}
