/*
 * Persistent singleton that changes scenes behind a fade. MoveSceneFade records the target and
 * previous scene names and starts a fade-out on the FadeTransition component. FadeOutEnd then
 * loads the target and starts the fade-in 0.3 seconds later. It also maps between scene numbers
 * and names using a SceneData asset.
 */
using UnityEngine;

public class SceneManager : SingletonMonoBehaviour<SceneManager> {
    public const float FADE_DELAY_TIME = 0.3f;

    private bool _isFading;
    private SceneData _sceneData;

    private string _afterSceneName;
    private string _beforeSceneName;

    public bool IsFading
    {
        get { return _isFading; }
    }
    public string BeforeSceneName
    {
        get { return _beforeSceneName; }
    }
    
    void Awake ()
    {
        if( this != Instance )
        {
            Destroy( this );
            return;
        }
        DontDestroyOnLoad( gameObject );
        _sceneData = Resources.Load< SceneData >( @"Data/SceneData" );
    }

    public void MoveSceneFade( string setSceneName )
    {
        // Requests during a fade are ignored. _isFading stays true until FadeInStart runs.
        if( _isFading )
            return;

        _isFading = true;
        _afterSceneName = setSceneName;
        _beforeSceneName = Application.loadedLevelName;

        GetComponent< FadeTransition >().FadeOut();
    }

    public void FadeOutEnd()
    {
        // Calls made when no fade was started do nothing, so they can't load a scene.
        if( !_isFading )
            return;

        Application.LoadLevel( _afterSceneName );
        // The fade-in starts 0.3 seconds after LoadLevel is requested.
        Invoke( "FadeInStart", FADE_DELAY_TIME );
    }

    void FadeInStart()
    {
        _isFading = false;
        GetComponent< FadeTransition >().FadeIn();
    }

   public int GetSceneNum()
    {
        return _sceneData.list.Count;
    }

    public string SceneNoToSceneName(int SceneNo)
    {
        string sceneName = string.Empty;
        // Linear search; an unknown number yields an empty string.
        for( int i = 0;i < _sceneData.list.Count;++i )
        {
            if( _sceneData.list[ i ].No == SceneNo )
            {
                sceneName = _sceneData.list[ i ].Name;
                break;
            }
        }
        return sceneName;
    }

    public int SceneNameToSceneNo( string SceneName )
    {
        // An unknown name yields 0, which can't be told apart from a scene whose number is 0.
        int sceneNo = default(int);
        for( int i = 0;i < _sceneData.list.Count;++i )
        {
            if( _sceneData.list[ i ].Name == SceneName )
            {
                sceneNo = _sceneData.list[ i ].No;
                break;
            }
        }
        return sceneNo;
    }
}
