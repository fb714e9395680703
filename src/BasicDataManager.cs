/*
 * Generic singleton base that loads a BasicData asset from Resources, at the path a subclass
 * returns from GetDataFilePath, and indexes its rows by their first column. Awake builds the
 * dictionary once. Lookups then go through ExistsData and GetDetailData.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasicDataManager<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
    protected Dictionary< string, BasicData.Detail > _dataDic = new Dictionary< string, BasicData.Detail >();

    protected virtual void Awake()
    {
        // When a duplicate exists, only this component is removed; its GameObject stays.
        if ( this != Instance )
        {
            Destroy( this );
            return;
        }
        BasicData basicData = Resources.Load( GetDataFilePath() ) as BasicData;

        foreach( BasicData.Detail detail in basicData.List )
        {
            // Rows with no columns, or with an empty first column, are skipped. A later row with
            // the same key overwrites an earlier one.
            if( detail.List.Count == 0 || string.IsNullOrEmpty( detail.List[ 0 ] ) )
            {
                continue;
            }
            _dataDic[ detail.List[ 0 ] ] = detail;
        }
    }

    public virtual Dictionary< string, BasicData.Detail > GetDataDic()
    {
        return _dataDic;
    }

    public virtual BasicData.Detail GetDetailData( string key )
    {
        if( ExistsData( key ) )
        {
            return _dataDic[ key ];
        }
        // For an unknown key it logs a message and returns the first entry the dictionary
        // enumerates, or null when the dictionary is empty.
        Debug.Log( gameObject.name + "に" + key +"というkeyのデータはありません！" );
        foreach ( KeyValuePair< string, BasicData.Detail > data in _dataDic )
        {
            return data.Value;
        }
        return null;
    }

    public virtual bool ExistsData( string key )
    {
        return _dataDic.ContainsKey( key );
    }

    protected virtual string GetDataFilePath()
    {
        Debug.Log( "GetDataFilePath実装して！" );
        return string.Empty;
    }
}
