using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// What the test classes share: a returning player's prefs, the paths they all use, and reading the transcript.
public static class Transcript
{
    // A player past the tutorial (guide flags stored as ints, PlayerPrefsManager.SetBool), set up once, owning ball 1.
    public const string Returning = "I\tHasInit\t1\nI\tHasBallMaxID\t1\nI\tGuide_Swing\t0\nI\tGuide_Upgrade\t0\nI\tGuide_Click_Reward\t0\n";
    public const string Ui = "UI Root/";
    public const string GoldLabel = Ui + "1_Menu_Panel/Gold_Back/Gold_Label";

    // The `print PATH` lines for PATH, in order.
    public static string[] Printed(PlayerRun run, string path) => run.Lines.Where(l => l.StartsWith(path + ": ")).ToArray();
    public static string Text(string line) => Regex.Match(line, "text=\"([^\"]*)\"").Groups[1].Value;
    public static string Text(PlayerRun run, string path) => Text(Printed(run, path).First());
    public static string Pos(string line) => Regex.Match(line, @"pos=(\([^)]*\))").Groups[1].Value;

    // What the player printed from `marker` on; fails when the marker was not printed.
    public static string After(PlayerRun run, string marker)
    {
        int i = run.Output.IndexOf(marker, StringComparison.Ordinal);
        Assert.True(i >= 0, "not printed: " + marker);
        return run.Output.Substring(i);
    }
    public static string Before(PlayerRun run, string marker) => run.Output.Substring(0, run.Output.Length - After(run, marker).Length);
    public static string Between(PlayerRun run, string from, string to)
    {
        string rest = After(run, from);
        int j = rest.IndexOf(to, from.Length, StringComparison.Ordinal);
        return j < 0 ? rest : rest.Substring(0, j);
    }
    public static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
