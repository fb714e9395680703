/// <summary>
/// Returns true when the string equals one of the given values, compared as strings.
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// どれかと一致すればtrue
    /// </summary>
    public static bool AnyEqual( this string str, params string[] values )
    {
        return System.Array.IndexOf( values, str ) >= 0;
    }
}
