using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Starts the game as the example does, with its own save file, and steps it.</summary>
public static class Game
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "wukong2d-tests", "PlayerPrefs.json");

    public static void Boot(bool keepSaves = false)
    {
        if (!keepSaves && File.Exists(PrefsFile))
        {
            File.Delete(PrefsFile);
        }
        ResetStatics();
        GameHost.Boot(PrefsFile);
    }

    /// <summary>The game's static state back to what a new process has.</summary>
    private static void ResetStatics()
    {
        foreach (System.Type type in typeof(GameManager).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? System.Activator.CreateInstance(field.FieldType) : null);
                }
            }
            type.TypeInitializer?.Invoke(null, null);
        }
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            GameHost.Command(command);
        }
        Assert.Empty(EngineHost.Exceptions);
    }
}
