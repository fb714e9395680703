/*
 * Unit tests for pieces no screen shows, most built on bare GameObjects after Engine.Reset and
 * advanced frame by frame with Engine.Step. The balance tool instead runs its own scene through
 * Host. Small subclasses and reflection reach generic bases and private inspector fields.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The parts no screen uses: the balance tool, the state machine, the data manager base, labels, sprites, test tools.
public class Tools
{
    public enum Phase { Idle, Walk }
    public class Machine : StateMachine<Phase> { public void Add(Phase p) => AddState<BasicState>(p); }
    /// <summary>
    /// Minimal subclasses make the generic bases testable; Enemies reads the enemy table at
    /// Data/EnemyData.
    /// </summary>
    public class Enemies : BasicDataManager<Enemies> { protected override string GetDataFilePath() => "Data/EnemyData"; }

    static T Add<T>(string name = "Tool") where T : Component => new GameObject(name).AddComponent<T>();
    /// <summary>
    /// Writes a private instance field. GetField returns null for a missing name, so a wrong name
    /// fails with NullReferenceException.
    /// </summary>
    static void Set(object o, string field, object v) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, v);
    static void Steps(int n) { for (; n > 0; n--) Engine.Step(); }

    [Fact]
    public void BalanceToolRunFromItsSceneWritesEachStageAndTheTotal()
    {
        // The tool writes into ResultData under the current directory, so a temporary folder
        // becomes current for the start and is restored in finally even if the start throws.
        var dir = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(dir, "ResultData"));
        var cwd = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(dir);
        try { Host.Start("--scene", Path.Combine(Engine.ScenesPath, "Balance.json")); Host.Frames(1); }
        finally { Directory.SetCurrentDirectory(cwd); }
        Assert.Empty(Host.Errors);
        var files = Directory.GetFiles(Path.Combine(dir, "ResultData")).Select(Path.GetFileName).ToList();
        Assert.Equal(11, files.Count);
        Assert.Contains("StageNo1_BossLv3.csv", files);
        Assert.Equal("PlayCount,StartLv,EndLv\n0,1,3\n1,3,5\n", File.ReadAllText(Path.Combine(dir, "ResultData/StageNo1_BossLv3.csv")));
        var rows = File.ReadAllLines(Path.Combine(dir, "ResultData/TotalResult.csv")).Skip(1).TakeWhile(l => l != "").Select(l => l.Split(',')).ToList();
        Assert.Equal(10, rows.Count);
        Assert.Equal("3,1,2,1,5,2,2,", string.Join(",", rows[0]));
        for (int i = 0; i < 10; i++)
        {
            // Column 0 of each total row names its stage file, and column 3 of a row equals column
            // 4 of the row before. Row 0 ends at 5, matching the StageNo1 file's 1, 3, 5, so stage
            // 2 starts at 5.
            Assert.Contains($"StageNo{i + 1}_BossLv{rows[i][0]}.csv", files);
            Assert.Equal(rows[i][5], rows[i][6]);
            if (i > 0) Assert.Equal(rows[i - 1][4], rows[i][3]);
        }
    }

    [Fact]
    public void StateMachineChangesWhenTheStateAllowsAndTimesIt()
    {
        Engine.Reset();
        var m = Add<Machine>();
        m.Add(Phase.Idle);
        m.Add(Phase.Walk);
        Assert.Equal(2, m.transform.childCount);
        Assert.True(m.ChangeState(Phase.Idle));
        // Thirty steps give 0.5 s, so each step is 1/60 s here; asking for the current state again
        // returns false.
        Steps(30);
        Assert.Equal(0.5f, m.ElapsedTime, 3);
        Assert.False(m.ChangeState(Phase.Idle));
        Assert.True(m.ChangeState(Phase.Walk));
        Assert.Equal(Phase.Idle, m.PreviousState);
        // Changing state resets the timer, while the old state keeps its own 0.5 s.
        Assert.Equal(0f, m.ElapsedTime);
        Steps(6);
        Assert.Equal(0.1f, m.ElapsedTime, 3);
        Assert.Equal(0.5f, m.GetState(Phase.Idle).ElapsedTime, 3);
    }

    [Fact]
    public void DataManagerFindsRowsByKeyAndFallsBackToTheFirst()
    {
        Engine.Reset();
        var d = Add<Enemies>();
        Assert.Equal("8", d.GetDetailData("CloneGeneral").List[1]);
        Assert.True(d.ExistsData("SonSoldier"));
        // An unknown key returns the first row, SonSoldier's.
        Assert.Equal("SonSoldier", d.GetDetailData("Nobody").List[0]);
        // A second instance is destroyed on the next step and Instance stays the first; == null is
        // Unity's check for a destroyed object.
        var twin = Add<Enemies>("Twin");
        Engine.Step();
        Assert.True(twin == null);
        Assert.Equal(d, Enemies.Instance);
    }

    [Fact]
    public void CountUpLabelStepsToTheNewValueOverFortyFrames()
    {
        Engine.Reset();
        var label = Add<UILabel>();
        var c = label.gameObject.AddComponent<CountUpLabel>();
        c.Init();
        Assert.Equal("0", label.text);
        // A first value from 0 shows at once with a thousands separator. Later changes move in 40
        // equal steps either way: +100 a step from 4,000 to 8,000 (7,900 after 39), and −200 a
        // step down to 0 (4,000 after 20).
        c.UpdateValue(4000);
        Assert.Equal("4,000", label.text);
        c.UpdateValue(8000);
        Steps(39);
        Assert.Equal("7,900", label.text);
        Steps(1);
        Assert.Equal("8,000", label.text);
        c.UpdateValue(0);
        Steps(20);
        Assert.Equal("4,000", label.text);
        Steps(20);
        Assert.Equal("0", label.text);
    }

    [Fact]
    public void SpritesTakeTheAtlasHoldingThemAndTipsTheirDigit()
    {
        Engine.Reset();
        var images = Add<ImageManager>();
        var sprite = Add<UISprite>("Icon");
        // The atlas is found by sprite name; an unknown name leaves the atlas null.
        images.ChangeSprite(sprite.gameObject, "button_icon79");
        Assert.Equal("CommonAtlas", sprite.atlas.name);
        Assert.Equal("button_icon79", sprite.spriteName);
        images.ChangeSprite(sprite.gameObject, "Nothing");
        Assert.Null(sprite.atlas);
        var tip = Add<UILabel>("Tip").gameObject.AddComponent<LimitLabelTip>();
        tip.Init('7');
        Assert.Equal("7", tip.GetComponent<UILabel>().text);
    }

    [Fact]
    public void InspectorToolsSetTheirChildrenAndGEAnimRunsOnGUIAnim()
    {
        Engine.Reset();
        var root = new GameObject("Model");
        var kids = Enumerable.Range(0, 2).Select(i => new GameObject("Part" + i)).ToList();
        kids.ForEach(k => { k.transform.SetParent(root.transform); k.AddComponent<Animator>(); k.AddComponent<MeshRenderer>(); });
        var anim = root.AddComponent<CharacterAnimationTest>();
        Set(anim, "animeType", CharacterAnimeType.Die);
        var mat = new Material();
        Set(root.AddComponent<MatterialSetTest>(), "_material", mat);
        // OnValidate, sent after the private fields are set, applies the Die animation and the
        // material to every child.
        root.SendMessage("OnValidate");
        Assert.All(kids, k => { Assert.True(k.GetComponent<Animator>().IsSet("Die")); Assert.Same(mat, k.GetComponent<MeshRenderer>().sharedMaterial); });

        var ge = root.AddComponent<GEAnim>();
        root.AddComponent<GEAnimSystem>();
        Steps(2);
        // Calls every public method GEAnim itself declares with a boxed 0f per parameter; the test
        // passes only if none throws.
        foreach (var m in typeof(GEAnim).GetMethods().Where(m => m.DeclaringType == typeof(GEAnim)))
            m.Invoke(ge, m.GetParameters().Select(p => (object)0f).ToArray());
        Assert.IsAssignableFrom<GUIAnim>(ge);
    }
}
