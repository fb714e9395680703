using System.IO;

// Shared by the tests: a fresh save file and a started game.
static class Play
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");

    /// <summary>Boots a fresh save into the game scene, past the splash.</summary>
    public static string Boot(params string[] args)
    {
        var prefs = NewPrefs();
        Host.Start(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new[] { "--prefs", prefs }, args)));
        Host.Execute("wait 3");
        return prefs;
    }
}
