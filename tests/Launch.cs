using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;

/// <summary>
/// One launch of the built launcher as its own process, as a player makes it: a save folder, a seed,
/// typed commands on standard input, and what it printed.
/// </summary>
public sealed class Launch
{
    public string Save { get; }

    public Launch(string save = null)
    {
        Save = save ?? Path.Combine(Path.GetTempPath(), "launch-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Save);
    }

    /// <summary>
    /// Fills the save as an earlier launch left it: keys with int, float or string values.
    /// </summary>
    public Launch With(string key, object value)
    {
        string file = Path.Combine(Save, "playerprefs.json");
        var prefs = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject { ["Int"] = new JsonObject(), ["Float"] = new JsonObject(), ["String"] = new JsonObject() };
        string table = value is int ? "Int" : value is float ? "Float" : "String";
        prefs[table][key] = JsonValue.Create(value);
        File.WriteAllText(file, prefs.ToJsonString());
        return this;
    }

    public JsonObject Prefs => JsonNode.Parse(File.ReadAllText(Path.Combine(Save, "playerprefs.json"))).AsObject();

    Process Start(int seed, string workingDirectory)
    {
        string launcher = Path.Combine(AppContext.BaseDirectory, "launcher.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{launcher}\" --save \"{Save}\" --seed {seed}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = workingDirectory ?? Save
        };
        return Process.Start(start);
    }

    public string Run(string commands, int seed = 1, string workingDirectory = null)
    {
        using Process process = Start(seed, workingDirectory);
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    /// <summary>
    /// A launch played a step at a time, for a player who looks at the screen before acting.
    /// </summary>
    public Session Play(int seed = 1, string workingDirectory = null) => new Session(Start(seed, workingDirectory));

    /// <summary>
    /// A working folder holding a copy of the data assets, which the launcher reads in place of its
    /// own.
    /// </summary>
    public static string FolderWithData()
    {
        string work = Path.Combine(Path.GetTempPath(), "work-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(work, "data"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
        {
            File.Copy(file, Path.Combine(work, "data", Path.GetFileName(file)));
        }
        return work;
    }
}

public sealed class Session : IDisposable
{
    readonly Process m_Process;

    internal Session(Process process)
    {
        m_Process = process;
    }

    /// <summary>
    /// Runs the commands, then `show`; returns all that was printed up to the end of the screen.
    /// </summary>
    public string Do(string commands)
    {
        m_Process.StandardInput.Write(commands.Replace(";", "\n") + "\nshow\n");
        m_Process.StandardInput.Flush();
        var output = new StringBuilder();
        string line;
        while ((line = m_Process.StandardOutput.ReadLine()) != null)
        {
            output.Append(line).Append('\n');
            if (line.StartsWith("time scale"))
            {
                break;
            }
        }
        return output.ToString();
    }

    /// <summary>
    /// The first line's position for a name on the screen, such as "Enemy" or "Player".
    /// </summary>
    public static (float X, float Y) Where(string screen, string name)
    {
        Match match = Regex.Match(screen, "^" + name + @" \((-?[\d.]+), (-?[\d.]+)", RegexOptions.Multiline);
        return (float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Pulls back in the Aim zone for a throw at that many degrees whose arc passes the target point,
    /// and lets go. The player's weapon leaves from 0.6, 1.2 off its feet; the camera keeps the player at
    /// x -3.3 on a 1920 x 1080 screen showing 10 units of height.
    /// </summary>
    public string Throw(string screen, float targetX, float targetY, float degrees = 45)
    {
        (float playerX, float playerY) = Where(screen, "Player");
        float fireX = playerX + 0.6f;
        float fireY = playerY + 1.2f;
        float dx = targetX - fireX;
        float dy = targetY - fireY;
        double angle = degrees * Math.PI / 180;
        double speed = Math.Sqrt(9.81 * dx * dx / (2 * Math.Cos(angle) * Math.Cos(angle) * (dx * Math.Tan(angle) - dy)));
        double pull = (speed / 10 - 0.5) / 1.5 * 3 + 0.5;
        double touchX = fireX - pull * Math.Cos(angle) - (playerX + 3.3f);
        double touchY = fireY - pull * Math.Sin(angle);
        double pixelX = (touchX / (5.0 * 1920 / 1080) + 1) / 2 * 1920;
        double pixelY = (touchY / 5 + 1) / 2 * 1080;
        string at = FormattableString.Invariant($"{pixelX:F1} {pixelY:F1}");
        return Do($"down Aim {at};drag Aim {at};wait 0.1;up Aim {at}");
    }

    public void Dispose()
    {
        m_Process.StandardInput.Close();
        m_Process.WaitForExit();
        m_Process.Dispose();
    }
}
