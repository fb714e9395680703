/*
 * Singleton that loads one BasicData asset per StaticDataType value from Resources/Data, each
 * named after its enum member, and exposes them by type. The first keys of the player and stage
 * tables become the initial player and stage keys, which other managers use as defaults. Helper
 * methods find a row by key, or return the key of the stage that follows a given one.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticDataManager : SingletonMonoBehaviour< StaticDataManager > {
    private string _initialPlayerKey;
    private string _initialStageKey;

    private Dictionary< StaticDataType, BasicData > _dataDict = new Dictionary< StaticDataType, BasicData >();
    
    public Dictionary< StaticDataType, BasicData > DataDict
    {
        get { return _dataDict; }
    }
    public string InitialPlayerKey
    {
        get { return _initialPlayerKey; }
    }
    public string InitialStageKey
    {
        get { return _initialStageKey; }
    }
    
    void Awake ()
    {
        if( this != Instance )
        {
            Destroy( gameObject );
            return;
        }

        foreach( StaticDataType type in System.Enum.GetValues( typeof( StaticDataType) ) )
        {
            // The as cast yields null for a missing asset or one that isn't BasicData, and that
            // null is stored.
            _dataDict[ type ] = Resources.Load( "Data/" + type.ToString() ) as BasicData;
        }

        // Both tables need at least one row with at least one column, or Awake throws here.
        _initialPlayerKey = _dataDict[ StaticDataType.PlayerData ].List[ 0 ].List[ 0 ];
        _initialStageKey = _dataDict[ StaticDataType.StageData ].List[ 0 ].List[ 0 ];
    }

    public BasicData.Detail GetDetailData( StaticDataType staticDataType, string key )
    {
        //キーがない場合の為、キーの直後にすべき情報があるか
        int dataNo = 0;
        if( staticDataType == StaticDataType.EnemyData )
        {
            dataNo = 0;
        }
        else if( staticDataType == StaticDataType.StageData )
        {
            dataNo = 0;
        }

        BasicData basicData = _dataDict[ staticDataType ];
        // dataNo is 0 in every branch, so this returns the first row whose column 0 equals the
        // key, or null when none does.
        foreach( BasicData.Detail detail in basicData.List )
        {
            if( detail.List[ dataNo ] == key )
            {
                return detail;
            }
        }
        return null;
    }

    public string GetNextStageKey( string currentStageKey )
    {
        string nextStageKey = string.Empty;
        BasicData basicData = _dataDict[ StaticDataType.StageData ];

        // The loop stops one short of the end, so the last stage or an unknown key yields an empty
        // string. For example, with stages A, B, C, key B gives C and key C gives an empty string.
        for( int i = 0; i < basicData.List.Count - 1; ++i )
        {
            if( basicData.List[ i ].List[ 0 ] == currentStageKey )
            {
                nextStageKey = basicData.List[ i + 1 ].List[ 0 ];
                break;
            }
        }
        return nextStageKey;
    }
}
