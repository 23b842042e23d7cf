using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

/// <summary>
/// Plays the built example as its own process, as a player would: typed commands in, what it prints out. Each run has
/// a save folder of its own, which survives between the plays of one GameRun.
/// </summary>
public sealed class GameRun : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public GameRun()
    {
        Directory.CreateDirectory(DataPath);
    }

    /// <summary>
    /// A run whose comic has been seen, so it starts on the board.
    /// </summary>
    public static GameRun WithSave(string saveJson = "{}")
    {
        GameRun run = new GameRun();
        JObject save = JObject.Parse(saveJson);
        save["Statistic"] = save["Statistic"] ?? new JObject();
        save["Statistic"]["IsComicsShown"] = true;
        run.Save = save;
        return run;
    }

    public string Play(params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(DataPath);
        using (Process process = Process.Start(info))
        {
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
            }
            return output.Result;
        }
    }

    /// <summary>
    /// What each "show" in the output printed, in order.
    /// </summary>
    public static List<string[]> Shows(string output)
    {
        List<string[]> shows = new List<string[]>();
        List<string> lines = new List<string>();
        foreach (string line in output.Split('\n').Select(x => x.TrimEnd('\r')))
        {
            if (line == "end")
            {
                shows.Add(lines.ToArray());
                lines.Clear();
            }
            else if (line.StartsWith("sprite ") || line.StartsWith("image ") || line.StartsWith("text ") || line.StartsWith("popup "))
            {
                lines.Add(line);
            }
        }
        return shows;
    }

    public static string[] LastShow(string output)
    {
        return Shows(output).Last();
    }

    /// <summary>
    /// A saved cat at x, y, in the region its level lives in.
    /// </summary>
    public static string Cat(int id, float x = 0, float y = 0)
    {
        return string.Format(CultureInfo.InvariantCulture, "{{Id:{0},IdRegion:{1},Position:{{x:{2},y:{3}}}}}", id, Math.Min(id / 6, 4), x, y);
    }

    /// <summary>
    /// A "sprite" line with its position moved up by dy.
    /// </summary>
    public static string MovedUp(string line, float dy)
    {
        int open = line.LastIndexOf('(');
        string[] xy = line.Substring(open + 1).TrimEnd(')').Split(", ");
        return string.Format(CultureInfo.InvariantCulture, "{0}({1}, {2:0.00})", line.Substring(0, open), xy[0], float.Parse(xy[1], CultureInfo.InvariantCulture) + dy);
    }

    public static int Count(string[] show, string line)
    {
        return show.Count(x => x.StartsWith(line));
    }

    private string PrefsPath
    {
        get { return Path.Combine(DataPath, "PlayerPrefs.json"); }
    }

    /// <summary>
    /// The game's save: JSON kept in one PlayerPrefs key.
    /// </summary>
    public JObject Save
    {
        get { return JObject.Parse((string)JObject.Parse(File.ReadAllText(PrefsPath))["Data"]); }
        set
        {
            JObject prefs = File.Exists(PrefsPath) ? JObject.Parse(File.ReadAllText(PrefsPath)) : new JObject();
            prefs["Data"] = value.ToString();
            File.WriteAllText(PrefsPath, prefs.ToString());
        }
    }

    public void Dispose()
    {
        Directory.Delete(DataPath, true);
    }
}
