/// <summary>
/// 静的データの種類（Resources/Data/以下のファイル名）
/// </summary>
public enum StaticDataType
{
    PlayerData,
    StageData,
    EnemyData,
}
