/*
 * Singleton for persisted settings and one-time flags, all stored as booleans through Encryption.
 * It keeps the mute state for BGM and SE, whether the first game is still ahead, whether the
 * review request was shown, and which house ads were shown, with one flag per ad.
 */
using UnityEngine;

public class SettingDataManager : SingletonMonoBehaviour<SettingDataManager>{

    private const string SE_IS_MUTE_KEY = "SE_IS_MUTE_KEY";
    private const string BGM_IS_MUTE_KEY = "BGM_IS_MUTE_KEY";

    private const string IS_FIRST_GAME_KEY = "IS_FIRST_GAME_KEY";

    private const string IS_SHOWN_REQUEST_REVIEW_KEY = "IS_SHOWN_REQUEST_REVIEW_KEY";
    private const string IS_SHOWN_HOUSE_AD_KEY_FORMAT = "IS_SHOWN_HOUSE_AD_{0}_KEY";
    
    void Awake()
    {
        if( this != Instance )
        {
            Destroy( gameObject );
            return;
        }
    }

    /// <summary>
    /// ミュートキーを取得
    /// </summary>
    /// <param name="isBGM">BGMならtrue、SEならfalse</param>
    /// <returns>ミュートキー</returns>
    private string GetMuteKey( bool isBGM )
    {
        // One bool chooses between the two mute keys, so callers pass true for BGM and false for
        // SE.
        if( isBGM )
        {
            return BGM_IS_MUTE_KEY;
        }
        return SE_IS_MUTE_KEY;
    }
    
    /// <summary>
    /// ミュート状態の読み込み
    /// </summary>
    /// <param name="isBGM">BGMならtrue、SEならfalse</param>
    /// <returns>ミュートかどうか</returns>
    public bool LoadIsMute( bool isBGM )
    {
        return Encryption.LoadBool( GetMuteKey( isBGM ) , false );
    }
    
    /// <summary>
    /// ミュート状態の変更・保存
    /// </summary>
    /// <param name="isBGM">BGMならtrue、SEならfalse</param>
    /// <param name="isMute">ミュートにするならtrue、解除ならfalse</param>
    public void SaveIsMute( bool isBGM ,bool isMute )
    {
        Encryption.SaveBool( GetMuteKey( isBGM ) , isMute );
    }

    /// <summary>
    /// ゲーム未プレイかどうかを取得する
    /// </summary>
    public bool IsFirstGame()
    {
        // The default is true, so a fresh install counts as a first game until FinishFirstGame
        // stores false.
        return Encryption.LoadBool( IS_FIRST_GAME_KEY , true );
    }

    /// <summary>
    /// ゲーム未プレイをプレイ済みにする保存する
    /// </summary>
    public void FinishFirstGame()
    {
        Encryption.SaveBool( IS_FIRST_GAME_KEY , false );
    }

    public bool IsShownRequestReview()
    {
        // The default is false, so the request counts as not yet shown until
        // SaveShownRequestReview stores true.
        return Encryption.LoadBool( IS_SHOWN_REQUEST_REVIEW_KEY , false );
    }
    
    public void SaveShownRequestReview()
    {
        Encryption.SaveBool( IS_SHOWN_REQUEST_REVIEW_KEY , true );
    }
    
    public bool IsShownHouseAd( string key )
    {
        // Each house ad key gets its own flag through the format; for example, key A becomes
        // IS_SHOWN_HOUSE_AD_A_KEY. Keys never saved read as not shown.
        return Encryption.LoadBool( string.Format( IS_SHOWN_HOUSE_AD_KEY_FORMAT,key ) , false );
    }
    
    public void SaveShownHouseAd( string key )
    {
        // No method here clears these flags once they are set.
        Encryption.SaveBool( string.Format( IS_SHOWN_HOUSE_AD_KEY_FORMAT,key ) , true );
    }
}
