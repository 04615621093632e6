using System;
using System.Diagnostics;
using System.IO;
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

    public string Run(string commands, int seed = 1, string workingDirectory = null)
    {
        string launcher = Path.Combine(AppContext.BaseDirectory, "launcher.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{launcher}\" --save \"{Save}\" --seed {seed}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = workingDirectory ?? Save
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }
}
