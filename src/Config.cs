/*
 * Holds shared constants and device lookups: two reference screen sizes, the ranking names, the
 * language taken from the system setting, and an aspect-ratio factor.
 */
using UnityEngine;

/// <summary>
/// 共通の設定
/// </summary>
public static class Config
{
    // 基準の画面サイズ
    public static readonly Vector2 SCREEN_SIZE_640_1136 = new Vector2( 640, 1136 );
    public static readonly Vector2 SCREEN_SIZE_640_960 = new Vector2( 640, 960 );

    // ランキングの種類（名前がランキングID）
    public enum RankingType
    {
        HighScore,
    }

    /// <summary>
    /// 端末の言語が日本語なら日本語、それ以外は英語
    /// </summary>
    public static LanguageType GetLanguageType()
    {
        return Application.systemLanguage == SystemLanguage.Japanese ? LanguageType.Japanese : LanguageType.English;
    }

    /// <summary>
    /// 基準サイズの縦横比を実際の画面の縦横比で割った値
    /// </summary>
    public static float GetScreenSizeRate( Vector2 size )
    {
        // The float cast stops integer division of the screen size. Example: 640x1136 on a 640x960
        // screen gives 0.5634 / 0.6667, about 0.845.
        return ( size.x / size.y ) / ( ( float )Screen.width / Screen.height );
    }
}

public enum LanguageType
{
    Japanese,
    English,
}
