/*
 * Each save and load first encrypts the key, so the same plain key must always give the same
 * cipher text for a stored entry to be found again. Ints and bools are stored as their ToString
 * text and parsed back on load.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// PlayerPrefsへキーも値もAESで暗号化（Base64）して保存する
/// </summary>
public static class Encryption
{
    private static readonly byte[] KEY = Encoding.UTF8.GetBytes( "pK7#vQ2m!Lx9sT4w" );
    private static readonly byte[] IV = Encoding.UTF8.GetBytes( "b3N$e8Rj0Zq5Yh1u" );

    private static string Encrypt( string text )
    {
        byte[] bytes = Encoding.UTF8.GetBytes( text );
        using( Aes aes = Aes.Create() )
        {
            return Convert.ToBase64String( aes.CreateEncryptor( KEY, IV ).TransformFinalBlock( bytes, 0, bytes.Length ) );
        }
    }

    private static string Decrypt( string text )
    {
        // Malformed Base64 throws FormatException, and text that does not decrypt with this key
        // and IV also throws, so a damaged entry makes the load fail.
        byte[] bytes = Convert.FromBase64String( text );
        using( Aes aes = Aes.Create() )
        {
            return Encoding.UTF8.GetString( aes.CreateDecryptor( KEY, IV ).TransformFinalBlock( bytes, 0, bytes.Length ) );
        }
    }

    public static void SaveString( string key, string value )
    {
        PlayerPrefs.SetString( Encrypt( key ), Encrypt( value ) );
    }

    /// <summary>
    /// 未保存ならdefaultValueを返す（空文字も暗号化すると空ではなくなる）
    /// </summary>
    public static string LoadString( string key, string defaultValue )
    {
        string value = PlayerPrefs.GetString( Encrypt( key ) );
        // PlayerPrefs.GetString with no default gives an empty string for a missing key, and that
        // case maps to defaultValue.
        return string.IsNullOrEmpty( value ) ? defaultValue : Decrypt( value );
    }

    public static void SaveInt( string key, int value )
    {
        SaveString( key, value.ToString() );
    }

    public static int LoadInt( string key, int defaultValue )
    {
        // The default also goes through ToString and Parse; for example, 5 becomes "5" and then 5
        // again.
        return int.Parse( LoadString( key, defaultValue.ToString() ) );
    }

    public static void SaveBool( string key, bool value )
    {
        SaveString( key, value.ToString() );
    }

    public static bool LoadBool( string key, bool defaultValue )
    {
        return bool.Parse( LoadString( key, defaultValue.ToString() ) );
    }
}
