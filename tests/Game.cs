using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as the example does, with its own save file, and steps it.</summary>
public static class Game
{
    /// <summary>
    /// The process id in the folder name keeps separate test processes from sharing one save file.
    /// Tests inside a process run one at a time, so they can share it.
    /// </summary>
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "wukong2d-tests-" + System.Environment.ProcessId, "PlayerPrefs.json");

    public static void Boot(bool keepSaves = false)
    {
        // Without keepSaves, each boot starts like a first launch. With keepSaves, the next boot
        // reads what the previous one saved.
        if (!keepSaves && File.Exists(PrefsFile))
        {
            File.Delete(PrefsFile);
        }
        // Statics go back to their start values before booting, so the new boot never sees values
        // left over from the last test. Objects held by those fields come back as the same
        // instances they were.
        ResetStatics();
        GameHost.Boot(PrefsFile);
    }

    /// <summary>The game's static fields as a new process has them, read before any game code runs.</summary>
    private static readonly List<(FieldInfo field, object value)> _StartStatics = typeof(GameManager).Assembly.GetTypes()
        .Where(type => !type.IsGenericTypeDefinition)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .Select(field => (field, field.GetValue(null)))
        .ToList();

    private static void ResetStatics()
    {
        foreach ((FieldInfo field, object value) in _StartStatics)
        {
            field.SetValue(null, value);
        }
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            GameHost.Command(command);
        }
        // Commands run first. Any exception the engine recorded during them then fails the test.
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>The active object of that name, as Unity's GameObject.Find gives it.</summary>
    public static GameObject Find(string name) => EngineHost.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

    /// <summary>The lines the game writes to standard error (logs, "[audio] NAME") while act runs.</summary>
    public static List<string> Logged(System.Action act)
    {
        TextWriter error = System.Console.Error;
        StringWriter captured = new StringWriter();
        // Restoring in finally means a throwing act never leaves standard error redirected for
        // later tests.
        System.Console.SetError(captured);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetError(error);
        }
        return captured.ToString().Split(System.Environment.NewLine).ToList();
    }
}
