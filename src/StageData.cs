/// <summary>
/// StageDataの列番号
/// </summary>
public static class StageData
{
    public enum Params
    {
        key = 0,
        safeNickname = 1,
        /// <summary>
        /// Index 2 has no name here; resourcePath is the fourth column.
        /// </summary>
        resourcePath = 3,
    }
}
