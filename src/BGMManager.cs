/*
 * Plays looping background music through one AudioSource, with clips loaded from Audio/BGM. If
 * nothing is playing, PlayBGM starts a clip at once. Otherwise it queues the name in
 * _nextAudioName and starts a fade-out. Update then lowers the volume each frame until it reaches
 * zero, stops the music and plays the queued clip. Muting stops playback; unmuting replays the
 * last requested name, which PlayBGM records even while muted.
 */
using UnityEngine;

/// <summary>
/// BGM管理クラス
/// </summary>
public class BGMManager : AudioManager<BGMManager> {
  #region フェードの定数
  public const float BGM_FADE_SPEED_RATE_IMMEDIATELY = 10.0f;
  public const float BGM_FADE_SPEED_RATE_HIGH = 0.9f;
  public const float BGM_FADE_SPEED_RATE_LOW = 0.3f;
  #endregion
  private string _lastBGMName;

  private bool _isFadeOut;

  private float _bgmFadeSpeedRate = BGM_FADE_SPEED_RATE_HIGH;

  /// <summary>
  /// These must be set before base.Awake reads them, which creates exactly one looping source at
  /// full volume; every playback method here uses only _audioSourceList[0].
  /// </summary>
  protected override void Awake() {
    _audioDirectoryPath = "Audio/BGM";
    _audioSourceNum = 1;
    _volumeDefult = 1;
    _isLoop = true;
    base.Awake();
  }
  

  protected override void Start() {
    base.Start();
  }

  private void Update() {
    if( !_isFadeOut ) {
      return;
    }

    // Volume falls by the rate per second, so fading from 1 at the HIGH rate of 0.9 takes about
    // 1.1 seconds.
    _audioSourceList[0].volume -= UnityEngine.Time.deltaTime * _bgmFadeSpeedRate;
    if( _audioSourceList[0].volume <= 0.0f ) {
      StopBGM();
    
      if( !string.IsNullOrEmpty( _nextAudioName ) ) {
        // The source was just stopped, so this PlayBGM call takes the immediate branch and starts
        // the queued clip at default volume.
        PlayBGM( _nextAudioName, BGM_FADE_SPEED_RATE_HIGH );
      }
    }
  }

  public void ChangeLoop( bool isLoop ){
    _audioSourceList[0].loop = isLoop;
  }

  /// <summary>BGMを再生
  ///
  /// </summary>
  /// <param name="bgmName">Bgm name.</param>
  public void PlayBGM( string bgmName, float fadeSpeedRate = BGM_FADE_SPEED_RATE_HIGH ) {
    if( string.IsNullOrEmpty( bgmName ) ) {
      Debug.Log("BGM名空です。" );
      return;
    }

    // 現状2分割まで
    var changeFlag = SingletonMonoBehaviour<CacheManager>.Instance.ChangeBGMFlag;

    // ChangeBGMFlag switches to a clip with suffix 2 by threshold: a flag of 2 turns BGM_Result
    // and BGM_Game into BGM_Result2 and BGM_Game2 but leaves BGM_Boss, which needs 3.
    if( bgmName == "BGM_Result" && changeFlag > 0 ){
      bgmName += "2";
    } else if( bgmName == "BGM_Game" && changeFlag > 1 ){
      bgmName += "2";
    } else if( bgmName == "BGM_Boss" && changeFlag > 2 ){
      bgmName += "2";
    }

    if( !_audoClipDic.ContainsKey( bgmName ) ) {
      Debug.Log( bgmName + "という名前のBGMがありません" );
      return;
    }

    // 直前のBGM
    this._lastBGMName = bgmName;

    if( _isMute ) {
      return;
    }

    // Passing BGM_FADE_SPEED_RATE_IMMEDIATELY skips the fade, cancelling any fade in progress and
    // clearing the queued name.
    if( !_audioSourceList[0].isPlaying || fadeSpeedRate == BGM_FADE_SPEED_RATE_IMMEDIATELY ) {
      _isFadeOut = false;

      _audioSourceList[0].volume = _volumeDefult;
      _nextAudioName = string.Empty;
      _audioSourceList[0].clip = _audoClipDic[bgmName];
      _audioSourceList[0].Play();
    } else if( _audioSourceList[0].clip.name != bgmName ) {
      _nextAudioName = bgmName;

      FadeOutBGM( fadeSpeedRate );
    }
  }
  /// <summary>
  /// BGM停止
  /// </summary>
  public void StopBGM() {
    _audioSourceList[0].Stop();
    _audioSourceList[0].volume = _volumeDefult;
    _isFadeOut = false;
  }

  /// <summary>
  ///BGMフェードアウト
  /// </summary>
  public void FadeOutBGM( float fadeSpeedRate = BGM_FADE_SPEED_RATE_LOW ) {
    // Only sets state for Update to act on; with no queued _nextAudioName, the fade ends with the
    // music stopped.
    _bgmFadeSpeedRate = fadeSpeedRate;
    _isFadeOut = true;
  }
  
  //アクセサ
  public override void SetIsMute(bool isMute){
    base.SetIsMute( isMute );
    if( isMute ) {
      StopBGM();
    } else {
      // Unmuting before any request passes a null name, which PlayBGM logs and ignores.
      PlayBGM( _lastBGMName );
    }
  }

  //BGMかどうか
  protected override bool IsBGM() {
    return true;
  }
}
