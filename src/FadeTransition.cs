/*
 * Draws a full-screen black overlay in OnGUI that reaches full opacity in about 0.3 seconds and
 * then tells the SceneManager component on the same GameObject. It then holds until FadeIn is
 * called and fades back to clear. FadeOut must start the sequence, because it sets _isFading, and
 * without that flag both Update and OnGUI do nothing. Timing uses unscaled delta time, so a
 * Time.timeScale of zero does not stop the fade.
 */
using UnityEngine;

/// <summary>
/// フェードアウト⇒フェードイン実装（シーン遷移のため）
/// </summary>
public class FadeTransition : MonoBehaviour
{
    enum Status
    {
        FadeOutWait,
        FadeOut,
        FadeInWait,
        FadeIn,
    }

    Status _status;
    Texture2D _blackTexture;
    float _fadeAlpha;

    bool _isFading;

    /// <summary>
    /// フェードに使用するテクスチャ生成
    /// </summary>
    private void CreateBlackTexture()
    {
        _blackTexture = new Texture2D(32, 32, TextureFormat.RGB24, false);
        _blackTexture.ReadPixels(new Rect(0, 0, 32, 32), 0, 0, false);
        _blackTexture.SetPixel(0, 0, Color.white);
        _blackTexture.Apply();
    }

    /// <summary>
    /// フェードイン開始
    /// </summary>
    public void FadeIn()
    {
        _status = Status.FadeIn;
    }
    /// <summary>
    /// フェードインが終わった時の処理
    /// </summary>
    private void FadeInEnd()
    {
        _isFading = false;

        // Clearing _isFading stops drawing, and the next FadeOut restarts from alpha 0.
        _status = Status.FadeOutWait;
    }
    /// <summary>
	/// フェードアウト開始
    /// </summary>
    public void FadeOut()
    {
        _isFading = true;
        _fadeAlpha = 0.0f;
        _status = Status.FadeOut;
    }
    /// <summary>
    /// フェードアウトが終わった時。
    /// </summary>
    /// <remarks>
    /// シーン遷移時に利用
    /// </remarks>
    private void FadeOutEnd()
    {
        // _isFading stays true here, so the overlay keeps drawing at full alpha while the scene
        // changes, until FadeIn is called.
        _status = Status.FadeInWait;
        GetComponent<SceneManager>().FadeOutEnd();
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <remarks>
    /// フェードアウト⇒フェードインの処理
    /// </remarks>
    void Update()
    {
        if (!_isFading)
        {
            return;
        }

        if (_status == Status.FadeOut)
        {
            if (_fadeAlpha != 1.0f)
            {
                _fadeAlpha += Time.unscaledDeltaTime / 0.3f;
                if (_fadeAlpha >= 1.0f)
                {
                    FadeOutEnd();
                }
            }
        }
        else if (_status == Status.FadeIn)
        {
            if(_fadeAlpha != 0.0f)
            {
                // FadeIn does not reset alpha, so fading back starts from wherever the fade out
                // stopped, which is at or just above 1.
                _fadeAlpha -= Time.unscaledDeltaTime / 0.3f;
                if(_fadeAlpha <= 0.0f)
                {
                    FadeInEnd();
                }
            }
        }
    }

    /// <summary>
    /// 描画処理（テクスチャ描画）
    /// </summary>
    void OnGUI()
    {
        if (!_isFading)
        {
            return;
        }
        if (_blackTexture == null)
        {
            CreateBlackTexture();
        }

        // GUI.color tints the drawn texture, so a black tint shows the overlay as black at opacity
        // _fadeAlpha whatever the texture's pixels hold.
        GUI.color = new Color(0, 0, 0, _fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _blackTexture);
    }
}
