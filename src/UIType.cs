/// <summary>
/// 画面の種類
/// </summary>
public enum UIType
{
    HelpUI,
    ResultUI,
    GameUI,
    PromotionUI,
}
