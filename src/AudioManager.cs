/*
 * Sets up the shared audio base for singleton managers. During Awake, an instance that is not the
 * singleton's Instance removes itself. The one that remains persists across scene loads, makes
 * sure an AudioListener exists, and creates AudioSource components configured from fields a
 * subclass fills in first. It also indexes every clip under a Resources folder by clip name. Start
 * reads the mute flag from saved settings and SetIsMute writes it back, both passing IsBGM()
 * along. ChangePitch applies one pitch to every created source.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// オーディオマネージャー基底クラス
/// </summary>
public class AudioManager<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour {
  protected List<AudioSource> _audioSourceList = new List<AudioSource>();

  protected Dictionary<string, AudioClip> _audoClipDic = new Dictionary<string,AudioClip>();

  protected string _nextAudioName;

  protected bool _isMute;

  protected int _audioSourceNum;

  protected float _volumeDefult;

  protected bool _isLoop;

  protected string _audioDirectoryPath;

  protected float _pitch = 1;

  public bool IsMute {
    get {
      return _isMute;
    }
  }

  protected virtual void Awake() {
    // A duplicate destroys only this component, not its GameObject, and returns before creating
    // any sources or loading clips.
    if( this != SingletonMonoBehaviour<T>.Instance ) {
      Destroy( this );
      return;
    }

    DontDestroyOnLoad( gameObject );
    if( !gameObject.GetComponent<AudioListener>() ) {
      gameObject.AddComponent<AudioListener>();
    }

    // _audioSourceNum, _volumeDefult and _isLoop are read here, so a subclass must set them before
    // calling base.Awake; with the default of zero, no sources are created.
    for( int i = 0; i < _audioSourceNum; i++ ) {
      AudioSource audioSource = gameObject.AddComponent<AudioSource>();

      audioSource.playOnAwake = false;
      audioSource.volume = _volumeDefult;
      audioSource.loop = _isLoop;

      _audioSourceList.Add( audioSource );
    }

    // Every asset under the path must be an AudioClip, because the foreach casts each element;
    // clips sharing a name leave only the last one loaded in the dictionary.
    object[] audioClipList = Resources.LoadAll( _audioDirectoryPath );
    foreach( AudioClip audioClip in audioClipList ) {
      _audoClipDic[audioClip.name ] = audioClip;
    }
  }

  protected virtual void Start() {
    _isMute = SingletonMonoBehaviour<SettingDataManager>.Instance.LoadIsMute( IsBGM() );
  }

  /// <summary>
  /// アクセサ
  /// </summary>
  /// <param name="isMute">If set to <c>true</c> is mute.</param>
  public virtual void SetIsMute( bool isMute ) {
    _isMute = isMute;
    SingletonMonoBehaviour<SettingDataManager>.Instance.SaveIsMute( IsBGM(), isMute );
  }

  /// <summary>
  /// ピッチを変える
  /// </summary>
  /// <param name="pitch">Pitch.</param>
  public virtual void ChangePitch( float pitch ){
    // An unchanged pitch returns early; _pitch starts at 1, the AudioSource default, so sources
    // are touched only on a real change.
    if( this._pitch == pitch ){
      return;
    }
    this._pitch = pitch;

    foreach( AudioSource audio in this._audioSourceList ){
      audio.pitch = pitch;
    }
  }

  //BGMかどうか
  protected virtual bool IsBGM() {
    return true;
  }
}
