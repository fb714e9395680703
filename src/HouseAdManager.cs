/*
 * Keeps one persistent instance that downloads the ad list as JSON, turns each entry into a
 * HouseAdInfo and hands out the first entry not yet shown. GetNotShownHouseAdInfo finds nothing
 * until the download started by LoadData has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class HouseAdManager : SingletonMonoBehaviour<HouseAdManager> {
    [SerializeField]
    private string _url; //自社広告一覧(JSON)のURL

    private List< HouseAdInfo > _houseAdInfoList = new List< HouseAdInfo >();

    void Awake()
    {
        if( this != Instance )
        {
            Destroy( gameObject );
            return;
        }
        // Duplicate instances are destroyed first, so only the surviving one is kept across scene
        // loads.
        DontDestroyOnLoad( gameObject );
    }

    /// <summary>
    /// 自社広告の一覧をダウンロードする
    /// </summary>
    public void LoadData()
    {
        StartCoroutine( Download() );
    }

    private IEnumerator Download()
    {
        WWW www = new WWW( _url );
        yield return www;

        // { "ads": [ { "key", "title_ja", "title_en", "info_ja", "info_en", "url" } ] }
        var json = ( Dictionary< string, object > )Json.Deserialize( www.text );
        foreach( object ad in ( List< object > )json[ "ads" ] )
        {
            // Entries are appended in server order, and the list is not cleared first.
            _houseAdInfoList.Add( new HouseAdInfo( ( Dictionary< string, object > )ad ) );
        }
    }

    /// <summary>
    /// まだ表示していない最初の自社広告（なければnull）
    /// </summary>
    public HouseAdInfo GetNotShownHouseAdInfo()
    {
        return _houseAdInfoList.Find( info => !SingletonMonoBehaviour<SettingDataManager>.Instance.IsShownHouseAd( info.Key ) );
    }
}
