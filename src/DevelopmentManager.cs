/*
 * Singleton with fixed links to the developer's pages and store listings, opened through
 * Application.OpenURL. It also has a mail helper that builds a mailto link with a
 * language-dependent subject and a body describing the device.
 */
using UnityEngine;

public class DevelopmentManager : SingletonMonoBehaviour<DevelopmentManager>
{
    private const string TWITTER_URL = "https://twitter.com/sample_developer"; //TwitterのURL

    private const string HOME_PAGE_URL = "http://sample-developer.example/"; //ホームページのURL
    private const string ALL_APP_URL_IOS = "http://AppStore.com/sampledeveloper"; //全アプリのURL(iOS)
    private const string ALL_APP_URL_ANDROID = "https://play.google.com/store/apps/developer?id=sample.developer"; //全アプリのURL(Android)
    private const string STORE_URL_FORMAT_IOS = "https://itunes.apple.com/jp/app/id"; //ストアのレビューURL(iOS)
    private const string STORE_URL_FORMAT_ANDROID = "https://play.google.com/store/apps/details?id="; //ストアのレビューURL(Android)

    private const string MAIL_ADRESS = "sample.developer@mail.example"; //開発者のメールアドレス
    private const string NEW_LINT_STRING = "\n"; //改行

    private const string CAUTION_STATEMENT = "---------以下の内容はそのままで---------" + "\n"; //要望・障害報告する時の注意文
    private const string CAUTION_STATEMENT_ENGLISH = "------------------" + "\n"; //要望・障害報告する時の注意文(英語)

    void Awake()
    {
        if ( this != Instance )
        {
            Destroy( this );
            return;
        }
    }

    /// <summary>
    /// 全てのアプリページを開く
    /// </summary>
    public void OpenAllApp()
    {
        // Opens the Android developer listing on every platform.
        Application.OpenURL( ALL_APP_URL_ANDROID );
    }

    /// <summary>
    /// レビューページを開く
    /// </summary>
    public void OpenReviewPage()
    {
        // The review page is the Android store details URL with a package id appended.
        Application.OpenURL( STORE_URL_FORMAT_ANDROID + "straight.rogue");
    }

    /// <summary>
    /// Twitterアカウントを開く
    /// </summary>
    public void OpenTwitterAccount()
    {
        Application.OpenURL( TWITTER_URL );
    }

    /// <summary>
    /// 開発者にメールする
    /// </summary>
    public void OpenMailer()
    {
        string subject = "それでも僕らは曲がらない";
        string body = CAUTION_STATEMENT;

        //英語圏なら変更
        if( Config.GetLanguageType() != LanguageType.Japanese )
        {
            // Any language other than Japanese gets the English subject and caution line.
            subject = "StraightPeople";
            body = CAUTION_STATEMENT_ENGLISH;
        }

        //端末情報
        string deviceName = SystemInfo.deviceName;
        //端末ごとの情報をbodyにセット
        body = NEW_LINT_STRING + NEW_LINT_STRING + body + NEW_LINT_STRING;
        // The body ends up as two blank lines and the caution line, then device name, OS, a fixed
        // version string and the system language, one per line.
        body += "Device   : " + deviceName + NEW_LINT_STRING;
        body += "OS       : " + SystemInfo.operatingSystem + NEW_LINT_STRING;
        body += "Ver      : 1.0" + NEW_LINT_STRING;
        body += "Language : " + Application.systemLanguage + NEW_LINT_STRING;

        //URLエンコード
        body = System.Uri.EscapeDataString( body );
        // Both parts are percent-encoded with EscapeDataString so that spaces and newlines survive
        // in the mailto query; for example, a newline becomes %0A.
        subject = System.Uri.EscapeDataString( subject );

        Application.OpenURL( "mailto:" + MAIL_ADRESS + "?subject=" + subject + "&body=" + body );
    }
}
