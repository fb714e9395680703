/*
 * Persistent singleton that owns the UI sets found as children of one container, keys them by
 * UIType, and switches between them. Awake registers and closes every set. Start opens the help UI
 * on the first game, or the result UI otherwise. ChangeUI closes the current set and opens the
 * next one from the close callback, and inserts a promotion screen or an interstitial ad when
 * leaving the game UI for results.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonUIManager : SingletonMonoBehaviour<CommonUIManager> {

    [SerializeField]
    private GameObject _uiSets = null;
    [SerializeField]
    private ReadyLabel _readyLabel = null;
    [SerializeField]
    private Camera _priorToUICamera = null;
    [SerializeField]
    private Camera _uICamera = null;

    private Dictionary< UIType, UISet > _uiSetDict = new Dictionary< UIType, UISet >();
    private UIType _currentUIType = UIType.ResultUI;

    public Dictionary< UIType, UISet > UISetDict
    {
        get { return _uiSetDict; }
    }
    public UIType CurrentUIType
    {
        get { return _currentUIType; }
    }
    public ReadyLabel ReadyLabel
    {
        get { return _readyLabel; }
    }
    public Camera PriorToUICamera
    {
        get { return _priorToUICamera; }
    }
    public Camera UICamera
    {
        get { return _uICamera; }
    }
    
    void Awake ()
    {
        if( this != Instance )
        {
            DestroyImmediate( gameObject );
            return;
        }

        DontDestroyOnLoad( gameObject );
        // Each direct child must carry a UISet. Sets that share a UIType overwrite earlier ones in
        // the dictionary.
        foreach( Transform uiSet in _uiSets.transform )
        {
            UISet set = uiSet.GetComponent< UISet >();
            _uiSetDict[ set.GetUIType() ] = set;
            //ゲーム開始と同時に呼ぶとおかしくなるのでsoon
            set.SoonClose();
        }
    }

    void Start ()
    {
        _currentUIType = UIType.ResultUI;
        //最初はヘルプUIから
        if( SettingDataManager.Instance.IsFirstGame() )
        {
            _currentUIType = UIType.HelpUI;
        }
        // The dictionary indexer throws if no set was registered for the chosen type.
        _uiSetDict[ _currentUIType ].Open();
    }
    
    public void ChangeUI( UIType uiType )
    {
        // The banner is shown on every UI switch, whatever the target.
        BannerAdManager.Instance.Show();
        
        //ゲーム画面からリザルトに戻る時だけ、販促UIか広告を挟む
        if( uiType == UIType.ResultUI && _currentUIType == UIType.GameUI )
        {
            //もし販促UIを表示開始してもいい状態なら
            if( PromotionUtility.CanShowPromotion() )
            {
                uiType = UIType.PromotionUI;
            }
            else
            {
                //販促UI表示開始不要な状態
                //2ステージ目クリアしている?
                string secondStageKey = StaticDataManager.Instance.DataDict[ StaticDataType.StageData ].List[ 1 ].List[ 0 ];
                if( GameDataManager.Instance.LoadCanSelectStage( secondStageKey ) )
                {
                    //クリアしていてインタースティシャル広告を表示可能状態
                    InterstitialAdManager.Instance.Show();
                }
            }
        }
        
        // The next set opens only when the current one finishes closing, through the callback.
        // _currentUIType is updated right away, before the close completes.
        _uiSetDict[ _currentUIType ].Close( _uiSetDict[ uiType ].Open );
        _currentUIType = uiType;
    }
}
