/*
 * Runs Player.dll under dotnet in a child process, feeds it a command script on standard input,
 * and collects its combined output, exit code and the prefs it left behind. Start writes any
 * seeded prefs to a tab-separated file before launch and passes that path with --prefs. After the
 * process exits, it reads the same file back. Lines and Pref then read the captured results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

// Runs the player in a child process with commands on standard input, as a person would.
public sealed class PlayerRun
{
    public string Output;
    public Dictionary<string, string> Prefs;
    public int ExitCode;

    public static PlayerRun Start(string commands, string prefs = null, string prefsFile = null)
    {
        // A fresh temp name per run keeps runs apart, and passing the same file again carries one
        // run's prefs into the next.
        prefsFile ??= Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        if (prefs != null)
            File.WriteAllText(prefsFile, prefs);
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        info.ArgumentList.Add("--prefs");
        info.ArgumentList.Add(prefsFile);
        using var p = Process.Start(info);
        // Both pipes are drained asynchronously before input is written, so a full output buffer
        // cannot block the child while the test waits.
        var stderr = p.StandardError.ReadToEndAsync();
        var stdout = p.StandardOutput.ReadToEndAsync();
        // Carriage returns are stripped so every command ends in a bare newline, and closing input
        // marks the end of the script.
        p.StandardInput.Write(commands.Replace("\r", ""));
        p.StandardInput.Close();
        // The wait is 240000 ms, four minutes.
        if (!p.WaitForExit(240000))
        {
            p.Kill(true);
            throw new TimeoutException("player did not end: " + stdout.Result);
        }
        // Stderr is appended after stdout, not interleaved by time.
        var run = new PlayerRun { Output = stdout.Result + stderr.Result, ExitCode = p.ExitCode, Prefs = new Dictionary<string, string>() };
        if (File.Exists(prefsFile))
            foreach (var line in File.ReadAllLines(prefsFile))
            {
                // In a line like "I\tRateCount\t1", field 0 is ignored, lines with under three
                // fields are skipped, and a repeated key keeps its last value.
                var parts = line.Split('\t');
                if (parts.Length >= 3)
                    run.Prefs[parts[1]] = parts[2];
            }
        return run;
    }

    public IEnumerable<string> Lines => Output.Split('\n').Select(l => l.TrimEnd('\r'));

    /// <summary>
    /// Returns null when the player never stored the key.
    /// </summary>
    public string Pref(string key) => Prefs.TryGetValue(key, out var v) ? v : null;
}
