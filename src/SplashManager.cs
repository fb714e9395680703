/*
 * Splash screen singleton. Awake sets the logo's sprite name and scale, and after 2 seconds it
 * asks SceneManager to fade to the scene numbered 1 in the scene data.
 */
using UnityEngine;

public class SplashManager : SingletonMonoBehaviour<SplashManager> {
    private const float DISPLAYED_TIME = 2f; //ロゴ表示時間(秒)
    private const string UNITY_LOG_ANDROID_NAME = "Black";

    private bool _isFading; //フェード中かどうか

    public GameObject UnityLog;
    

    void Awake ()
    {
        if( this != Instance )
        {
            Destroy( this );
            return;
        }
        UnityLog.GetComponent< UISprite >().spriteName = UNITY_LOG_ANDROID_NAME;
        UnityLog.transform.localScale = new Vector3( 1.2f,1.2f,1.2f );
    }

    void Start ()
    {
        StartMovingFirstScene();
    }

    public void StartMovingFirstScene()
    {
        // The guard stops repeated calls from scheduling the move more than once.
        if( _isFading )
        {
            return;
        }
        _isFading = true;
        Invoke( "MoveFirstScene",DISPLAYED_TIME );
    }

    void MoveFirstScene()
    {
        // SceneManager must be available here. An unknown number gives an empty scene name.
        SceneManager.Instance.MoveSceneFade( SceneManager.Instance.SceneNoToSceneName( 1 ) );
    }
}
