/*
 * Persistent app-level manager. It keeps one tagged instance across scene loads and caps the frame
 * rate at 60. It defers startup calls to the ad, analytics and Boost helpers, and shows the banner
 * on scene 1. It also saves preferences on pause and quit, and quits the app on Escape.
 */
using UnityEngine;

public class CommonManager : SingletonMonoBehaviour<CommonManager> {
    void Awake ()
    {
        // When more than one object already carries the tag, this object is removed at once.
        // Otherwise it tags itself and falls through to the Instance check.
        if( GameObject.FindGameObjectsWithTag("CommonManager").Length > 1 )
        {
            DestroyImmediate( gameObject );
            return;
        }
        gameObject.tag = "CommonManager";

        if( this != Instance )
        {
            Destroy( gameObject );
            return;
        }
        //ゲーム開始時が画面がつかないことがあるのでそれを防ぐため
        DontDestroyOnLoad( gameObject );
        Application.targetFrameRate = 60;
    }

    void Start ()
    {
        // The startup work runs 0.001 seconds later through the DelayMethod coroutine instead of
        // directly inside Start.
        StartCoroutine( this.DelayMethod( 0.001f, () => {
            //広告情報のロード
            if( Application.internetReachability != NetworkReachability.NotReachable )
            {
                HouseAdManager.Instance.LoadData();
            }

            //Analytics関連
            AnalyticsUtility.SendClearStageNum( "Initial" );

            BoostHelper.Init(); //BoostBridge.unityPackageを導入してるなら使ってOK
        } ) );
    }

    void OnLevelWasLoaded (int level)
    {
        if( level == 1 ) //ゲーム中のみ
        {
            BannerAdManager.Instance.Show();
        }
    }

    void OnApplicationPause (bool pauseStatus)
    {
        if( pauseStatus )
        {
            // On pause the coin total is written before PlayerPrefs.Save flushes, because the 0.5
            // second delayed save in AddHaveCoin may not have fired yet.
            GameDataManager.Instance.SaveHaveCoin();
            PlayerPrefs.Save();
        }
    }
    
    void OnApplicationQuit ()
    {
        PlayerPrefs.Save();
    }
    
    void Update ()
    {
        //ゲーム中にESCキーを押すとゲーム終了
        if( Input.GetKey( KeyCode.Escape ) )
        {
            // Input.GetKey is true on every frame the key is held, so quitting needs no key-down
            // edge.
            Application.Quit();
        }
    }
}
