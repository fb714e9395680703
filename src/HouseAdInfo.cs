/*
 * Wraps one parsed ad entry and reads its fields by name, casting each to string. A missing field
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;

/// <summary>
/// 自社広告1件分（サーバーのJSONの1要素）
/// </summary>
public class HouseAdInfo
{
    private Dictionary< string, object > _data;

    public string Key
    {
        // HouseAdManager passes this key to SettingDataManager to check whether the ad was already
        // shown.
        get { return ( string )_data[ "key" ]; }
    }

    public HouseAdInfo( Dictionary< string, object > data )
    {
        _data = data;
    }

    public string GetTitle()
    {
        return GetText( "title" );
    }

    public string GetInfo()
    {
        return GetText( "info" );
    }

    public string GetURL()
    {
        return ( string )_data[ "url" ];
    }

    // 言語に合わせて title_ja / title_en などを返す
    private string GetText( string name )
    {
        // Example: GetTitle on an English device reads "title_en".
        return ( string )_data[ name + ( Config.GetLanguageType() == LanguageType.Japanese ? "_ja" : "_en" ) ];
    }
}
