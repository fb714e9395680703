/*
 * Debug helper that, during Play mode, fires the selected enum value as a trigger on every
 * Animator under this object whenever animeType changes in the Inspector.
 */
using UnityEngine;

/// <summary>
/// キャラクターアニメーションチェック用
/// </summary>
public enum CharacterAnimeType
{
    Idle,
    Atk1,
    Atk2,
    Down,
    Die,
    Attack,
    Damage,
    Jump,
    Rise,
}

/// <summary>
/// キャラクターアニメーションテスト
/// </summary>
public class CharacterAnimationTest : MonoBehaviour
{
    [SerializeField]
    CharacterAnimeType animeType;

	// Inspectorから設定された時にキャラクターアニメーションを切り替える
    void OnValidate()
    {
        if (!Application.isPlaying)
            return;

        Animator[] animators = transform.GetComponentsInChildren<Animator>();
        foreach (var anime in animators)
        {
            // The enum member's name is used as the trigger name, so each Animator needs a trigger
            // spelled exactly the same.
            anime.SetTrigger(animeType.ToString());
        }
    }
}
