/*
 * Sends scores to Unity's Social leaderboards, using the enum name, such as HighScore, as the
 * board ID. Extra instances are destroyed.
 */
using UnityEngine;

public class RankingManager : SingletonMonoBehaviour<RankingManager> {
    void Awake()
    {
        if( this != Instance )
        {
            Destroy( gameObject );
            return;
        }
    }

    /// <summary>
    /// スコアをランキングに送る（ランキング名は種類の名前）
    /// </summary>
    public void ReportScore( Config.RankingType rankingType, int score )
    {
        Social.ReportScore( score, rankingType.ToString(), success => {} );
    }
}
