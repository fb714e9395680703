/*
 * Singleton that persists player progress through the Encryption helper. It stores coins, the
 * selected player and stage, unlocks, growth counts, stage clears, analytics send markers,
 * per-stage high scores and a clear counter. Keys are fixed strings, or formats filled with a
 * player or stage key. Coins and the clear counter are cached in fields and read from storage
 * lazily, and coin additions are saved after a 0.5 second debounce. Defaults and the
 * always-unlocked first player and stage come from StaticDataManager, so that must have run its
 * Awake first.
 */
using UnityEngine;

public class GameDataManager : SingletonMonoBehaviour< GameDataManager > {
    private const string MONEY_KEY = "MONEY_KEY"; //所持コインのキー
    private const string SELECTED_PLAYER_KEY_KEY = "SELECTED_PLAYER_KEY"; //選択中のキャラクターキー
    private const string SELECTED_STAGE_KEY_KEY = "SELECTED_STAGE_KEY"; //選択中のステージキー

    /// <summary>
    /// Per-player and per-stage keys are built with string.Format; for example, player key P1 gives
    /// CAN_SELECT_PLAYER_P1_KEY.
    /// </summary>
    private const string CAN_SELECT_PLAYER_KEY_FORMAT = "CAN_SELECT_PLAYER_{0}_KEY";
    private const string GROWTH_COUNT_KEY_FORMAT = "GROWTH_COUNT_{0}_KEY";
    
    private const string CAN_SELECT_STAGE_KEY_FORMAT = "CAN_SELECT_STAGE_{0}_KEY";
    private const string IS_CLEAR_STAGE_KEY_FORMAT = "IS_CLEAR_STAGE_{0}_KEY";

    private const string SENT_CLEAR_STAGE_NUM_KEY = "SENT_CLEAR_STAGE_NUM_KEY"; //Analyticsにクリア数を送ったキー
    private const string SENT_CLEAR_STAGE_KEY_FORMAT = "SENT_CLEAR_STAGE_{0}_KEY"; //Analyticsにそのステージのクリアを送ったキー

    private const string HIGH_SCORE_KEY_FORMAT = "HIGH_SCORE_{0}_KEY";

    private const string BOX_MAN_CLEAR_COUNT_KEY = "BOX_MAN_CLEAR_COUNT_KEY";

    private int _boxManClearCount;
    /// <summary>
    /// -1 marks the coin total as not yet loaded from storage.
    /// </summary>
    private int _haveCoin = -1;

    private System.Collections.Generic.List<string> _stageKeyList = new System.Collections.Generic.List<string>();
    
    void Awake()
    {
        if( this != Instance )
        {
            Destroy( gameObject );
            return;
        }
    }
    
    void Start()
    {
    }
    
    #region 保持コイン

    /// <summary>
    /// 所持コインを読み込む
    /// </summary>
    /// <returns>所持コイン</returns>
    public int LoadHaveCoin()
    {
        // Storage is read only the first time. After that the field is the source of truth, and
        // storage lags behind it until SaveHaveCoin runs.
        if( _haveCoin == -1 )
        {
            _haveCoin = Encryption.LoadInt( MONEY_KEY, 0 );
        }
        return _haveCoin;
    }

    /// <summary>
    /// コインを所持コイン変数_haveCoinに追加する
    /// 最終的なセーブは0.5秒後に所持コイン変数_haveCoinを読み込み保存
    /// </summary>
    /// <param name="coin">追加するコイン</param>
    public void AddHaveCoin( int coin )
    {
        _haveCoin = LoadHaveCoin();
        // The result is clamped to 0..999999999, so spending can't go below zero; for example, 100
        // plus -150 leaves 0.
        _haveCoin = Mathf.Clamp( _haveCoin + coin, 0, 999999999 );

        // Cancel followed by Invoke restarts the 0.5 second timer on every call, so a burst of
        // additions produces one save holding the final total.
        CancelInvoke( "SaveHaveCoin" );
        Invoke( "SaveHaveCoin", 0.5f );
    }

    /// <summary>
    /// 所持コインの保存
    /// </summary>
    public void SaveHaveCoin()
    {
        Encryption.SaveInt( MONEY_KEY, LoadHaveCoin() );
    }
    #endregion
    
    #region 選択中のキャラクターキー
    /// <summary>
    /// 選択中のキャラクターキーの読み込み
    /// </summary>
    /// <returns>選択中のキャラクターキー</returns>
    public string LoadSelectedPlayerKey()
    {
        // When nothing has been saved, this falls back to the key of the first player row.
        return Encryption.LoadString( SELECTED_PLAYER_KEY_KEY, StaticDataManager.Instance.InitialPlayerKey );
    }

    /// <summary>
    /// 選択中のキャラクターキーの保存
    /// </summary>
    /// <param name="key">キャラクターキー</param>
    public void SaveSelectedPlayerKey( string key )
    {
        Encryption.SaveString( SELECTED_PLAYER_KEY_KEY, key );
    }
    #endregion
    
    #region 選択中のステージキー
    /// <summary>
    /// 選択中のステージキーの読み込み
    /// </summary>
    /// <returns>選択中のステージキー</returns>
    public string LoadSelectedStageKey()
    {
        return Encryption.LoadString( SELECTED_STAGE_KEY_KEY, StaticDataManager.Instance.InitialStageKey );
    }

    /// <summary>
    /// 選択中のステージキーの保存
    /// </summary>
    /// <param name="key">ステージキー</param>
    public void SaveSelectedStageKey( string key )
    {
        Encryption.SaveString( SELECTED_STAGE_KEY_KEY, key );
    }
    #endregion

    #region 選択可能プレイヤー関係
    /// <summary>
    /// プレイヤーキーで指定したプレイヤーは選択できるかを読み込み
    /// </summary>
    /// <param name="key">プレイヤーキー</param>
    /// <returns>選択できるか</returns>
    public bool LoadCanSelectPlayer( string key )
    {
        // The initial player is always selectable without any stored flag.
        if( key == StaticDataManager.Instance.InitialPlayerKey )
        {
            return true;
        }
        return Encryption.LoadBool( string.Format( CAN_SELECT_PLAYER_KEY_FORMAT, key ), false );
    }

    /// <summary>
    /// プレイヤーキーで指定したプレイヤーは選択可能にする
    /// </summary>
    /// <param name="key">プレイヤーキー</param>
    public void SetCanSelectPlayer( string key )
    {
        // No method here sets this flag back to false.
        Encryption.SaveBool( string.Format( CAN_SELECT_PLAYER_KEY_FORMAT, key ), true );
    }
    #endregion


    #region 成長カウント
    /// <summary>
    /// 成長カウントの読み込み
    /// </summary>
    /// <param name="key">プレイヤーキー</param>
    /// <returns>成長カウント</returns>
    public int LoadGrowthCount( string key )
    {
        return Encryption.LoadInt( string.Format( GROWTH_COUNT_KEY_FORMAT, key ), 0 );
    }

    /// <summary>
    /// 成長カウントの保存
    /// </summary>
    /// <param name="key">プレイヤーキー</param>
    public void SaveGrowthCount( string key, int count )
    {
        Encryption.SaveInt( string.Format( GROWTH_COUNT_KEY_FORMAT, key ), count );
    }

    #endregion

    #region 選択可能ステージ関係
    /// <summary>
    /// ステージキーで指定したステージは選択できるかを読み込み
    /// </summary>
    /// <param name="key">ステージキー</param>
    /// <returns>選択できるか</returns>
    public bool LoadCanSelectStage( string key )
    {
        // The initial stage is always selectable without any stored flag; other stages need
        // SetCanSelectStage.
        if( key == StaticDataManager.Instance.InitialStageKey )
        {
            return true;
        }
        return Encryption.LoadBool( string.Format( CAN_SELECT_STAGE_KEY_FORMAT, key ), false );
    }

    /// <summary>
    /// ステージキーで指定したステージは選択可能にする
    /// </summary>
    /// <param name="key">ステージキー</param>
    public void SetCanSelectStage( string key )
    {
        Encryption.SaveBool( string.Format( CAN_SELECT_STAGE_KEY_FORMAT, key ), true );
    }
    #endregion
    
    #region クリア関係
    /// <summary>
    /// ステージキーで指定したステージをクリア済みかを	読み込み
    /// </summary>
    /// <param name="key">ステージキー</param>
    /// <returns>クリア済みかどうか</returns>
    public bool LoadIsClearStage( string key )
    {
        return Encryption.LoadBool( string.Format( IS_CLEAR_STAGE_KEY_FORMAT, key ), false );
    }

    /// <summary>
    /// ステージキーで指定したステージをクリア済みにする
    /// </summary>
    /// <param name="key">ステージキー</param>
    public void SetIsClearStage( string key )
    {
        Encryption.SaveBool( string.Format( IS_CLEAR_STAGE_KEY_FORMAT, key ), true );
    }
    #endregion
    
    #region Analytics送信分
    /// <summary>
    /// クリア数の読み込み
    /// </summary>
    /// <returns>クリア数</returns>
    public int LoadSentClearStageNum()
    {
        // With nothing stored this returns -1, so the first call to SaveSentClearStage stores 0.
        return Encryption.LoadInt( SENT_CLEAR_STAGE_NUM_KEY, -1 );
    }

    /// <summary>
    /// 指定したステージキーのクリア数を送ったステージ一覧に記録 & クリア数のキーに記録
    /// </summary>
    /// <param name="stageKey">ステージキー</param>
    public void SaveSentClearStage( string stageKey )
    {
        // A stage that is already marked returns early, so each stage adds to the count at most
        // once.
        if ( LoadSentClearStage( stageKey ) ) {
        	return;
        }
        Encryption.SaveBool( string.Format( SENT_CLEAR_STAGE_KEY_FORMAT, stageKey ), true );
        Encryption.SaveInt( SENT_CLEAR_STAGE_NUM_KEY, LoadSentClearStageNum() + 1 );
    }

    /// <summary>
    /// 指定したステージのクリア数を送ったかどうかの読み込み
    /// </summary>
    /// <param name="stageKey">ステージキー</param>
    /// <returns>送ったかどうか</returns>
    public bool LoadSentClearStage( string stageKey )
    {
        return Encryption.LoadBool( string.Format( SENT_CLEAR_STAGE_KEY_FORMAT, stageKey ), false );
    }
    #endregion

    #region パワー
    /// <summary>
    /// 総合ハイスコアの読み込み
    /// </summary>
    /// <returns>総合ハイスコア</returns>
    public int LoadTotalHighScore()
    {
        // Stage keys (column 0 of each stage row) are gathered once and reused on later calls.
        if( _stageKeyList.Count == 0 )
        {
            BasicData basicData = StaticDataManager.Instance.DataDict[ StaticDataType.StageData ];
            foreach( BasicData.Detail data in basicData.List )
            {
                _stageKeyList.Add( data.List[ 0 ] );
            }
        }

        int value = 0;
        foreach( string stageKey in _stageKeyList )
        {
            // The sum is capped after each addition. Each term is at most 999999999 and so is the
            // running value, so the sum stays below int.MaxValue before the cap applies.
            value = Mathf.Min( value + LoadHighScore( stageKey ),999999999 );
        }
        
        // Every call also reports the total to the ranking manager, so reading the total has that
        // side effect.
        RankingManager.Instance.ReportScore( Config.RankingType.HighScore , value );
        return value;
    }
    /// <summary>
    /// ハイスコアの読み込み
    /// </summary>
    /// <param name="key">難易度キー</param>
    /// <returns>ハイスコア</returns>
    public int LoadHighScore( string key )
    {
        return Encryption.LoadInt( string.Format( HIGH_SCORE_KEY_FORMAT, key ), 0 );
    }
    /// <summary>
    /// ハイスコアの更新
    /// </summary>
    /// <param name="key">ハイスコアのキー</param>
    /// <param name="score">更新しようとするスコア</param>
    public void UpdateHighScore( string key, int score )
    {
    	// The score is capped, and the larger of the new and the saved score is written; for
    	// example, saved 500 and new 300 keeps 500.
    	score = Mathf.Min( score, 999999999 );
        int nowScore = LoadHighScore( key );
        Encryption.SaveInt( string.Format( HIGH_SCORE_KEY_FORMAT, key ), Mathf.Max( score, nowScore ) );
    }
    #endregion

    #region 箱男クリア数
    /// <summary>
    /// 箱男のクリア数を取得する
    /// </summary>
    public int LoadBoxManClearCount()
    {
        // 0 doubles as "not loaded", so while the stored count is 0, every call reads storage
        // again.
        if( _boxManClearCount == 0 )
        {
            _boxManClearCount = Encryption.LoadInt( BOX_MAN_CLEAR_COUNT_KEY , 0 );
        }
        return _boxManClearCount;
    }

    /// <summary>
    /// クリア数を加算する
    /// </summary>
    public void IncreaseBoxManClearCount()
    {
        // The count is capped at 900 and saved immediately rather than debounced.
        _boxManClearCount = Mathf.Min( LoadBoxManClearCount()+1, 900 );
        Encryption.SaveInt( BOX_MAN_CLEAR_COUNT_KEY , _boxManClearCount );
    }
    #endregion
}
