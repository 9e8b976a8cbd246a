using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host: plays Unity's part, runs frames of 1/60 s and reads commands, one a line.</summary>
public static class GameHost
{
	/// <summary>
	/// Resources, scenes and the default save folder are all resolved against the executable's
	/// folder, not the working directory.
	/// </summary>
	public static string BaseDir => AppContext.BaseDirectory;

	public static string DefaultPrefsFile => Path.Combine(BaseDir, "Saves", "PlayerPrefs.json");

	/// <summary>Sets up the engine, loads scene 0 (the main menu) and runs its first frame.</summary>
	public static void Boot(string prefsFile, int seed = 1)
	{
		// The Saves folder is created before the engine starts so that writing the prefs file has
		// a directory to go into.
		Directory.CreateDirectory(Path.GetDirectoryName(prefsFile));
		EngineHost.Setup(Path.Combine(BaseDir, "Resources"), Path.Combine(BaseDir, "Scenes"), prefsFile, seed);
		EngineHost.LoadSceneNow(0);
		EngineHost.Frame();
	}

	public static void Frames(int count)
	{
		// Stops early once a frame has requested quitting, so no frame runs after a quit.
		for (int i = 0; i < count && !Application.QuitRequested; i++)
		{
			EngineHost.Frame();
		}
	}

	public static void Wait(float seconds)
	{
		// Converts seconds to whole 60 Hz frames with rounding: 0.5 s gives 30 frames, 0.01 s
		// gives 1 and 0.008 s gives 0.
		Frames((int)MathF.Round(seconds * 60f));
	}

	public static KeyCode ParseKey(string name)
	{
		switch (name.ToLowerInvariant())
		{
			case "esc": return KeyCode.Escape;
			case "left": return KeyCode.LeftArrow;
			case "right": return KeyCode.RightArrow;
			case "up": return KeyCode.UpArrow;
			case "down": return KeyCode.DownArrow;
		}
		// Any other name is parsed case-insensitively as a KeyCode member, and an unknown name
		// throws ArgumentException, which Main reports.
		return Enum.Parse<KeyCode>(name, true);
	}

	/// <summary>Runs one command line; false when the host should end.</summary>
	public static bool Command(string line)
	{
		string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
		{
			return true;
		}
		// A missing argument takes the fallback, and a non-number throws FormatException.
		// Invariant culture means "0.5" parses the same in every locale.
		float Arg(int i, float fallback) => parts.Length > i ? float.Parse(parts[i], CultureInfo.InvariantCulture) : fallback;
		switch (parts[0])
		{
			case "key":
				EngineHost.KeyDown(ParseKey(parts[1]));
				// The hold length is cast to int, so "key space 2.7" holds for 2 frames. The extra
				// frame after release lets the key-up be seen.
				Frames((int)Arg(2, 1));
				EngineHost.KeyUp(ParseKey(parts[1]));
				Frames(1);
				break;
			case "down":
				EngineHost.KeyDown(ParseKey(parts[1]));
				Frames(1);
				break;
			case "up":
				EngineHost.KeyUp(ParseKey(parts[1]));
				Frames(1);
				break;
			case "wait":
				Wait(Arg(1, 1));
				break;
			case "click":
				// The rest of the line is joined back together so names with spaces survive. With
				// no name, null is passed.
				EngineHost.Click(parts.Length > 1 ? string.Join(' ', parts.Skip(1)) : null);
				Frames(1);
				break;
			case "drag":
				EngineHost.Drag(parts[1], Arg(2, 0), Arg(3, 0));
				Frames(1);
				break;
			case "release":
				EngineHost.Release(parts[1]);
				Frames(1);
				break;
			case "slide":
				EngineHost.Slide(parts[1], Arg(2, 0));
				Frames(1);
				break;
			case "hover":
				EngineHost.Hover(string.Join(' ', parts.Skip(1)));
				Frames(1);
				break;
			// Does nothing itself, because Main prints the view after every command.
			case "show":
				break;
			case "quit":
				EngineHost.Quit();
				return false;
			default:
				Console.WriteLine($"unknown command: {parts[0]}");
				break;
		}
		// A frame that requested quitting also ends the host.
		return !Application.QuitRequested;
	}

	/// <summary>What the screen would show: the scene, the animated objects, the UI bars and the visible texts.</summary>
	public static string View()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine($"== {SceneManager.GetActiveScene().name}  t={Time.time:F2}s");
		foreach (GameObject go in EngineHost.Objects.Where(o => o.activeInHierarchy))
		{
			Animator animator = go.GetComponent<Animator>();
			if (animator != null)
			{
				Vector3 p = go.transform.position;
				sb.AppendLine($"  {go.name} ({p.x:F2}, {p.y:F2}) {animator.CurrentClipName}");
			}
			ItemUI_能量条 bar = go.GetComponent<ItemUI_能量条>();
			if (bar != null && bar._Img_实 != null && EngineHost.IsVisible(bar._Img_实))
			{
				sb.AppendLine($"  [{go.name}] {bar._Img_实.fillAmount:F2}");
			}
			Text text = go.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text) && EngineHost.IsVisible(text))
			{
				sb.AppendLine($"  \"{text.text.Replace("\n", "\\n")}\"");
			}
		}
		return sb.ToString();
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		// The WUKONG_PREFS environment variable, when set, replaces the default prefs path.
		GameHost.Boot(Environment.GetEnvironmentVariable("WUKONG_PREFS") ?? GameHost.DefaultPrefsFile);
		Console.WriteLine(GameHost.View());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			bool goOn = true;
			try
			{
				goOn = GameHost.Command(line.Trim());
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				Console.WriteLine($"bad command: {e.Message}"); // a missing argument, or a number or key name that does not parse
			}
			// The echo comes after any error message and before the view.
			Console.WriteLine($"> {line.Trim()}");
			Console.WriteLine(GameHost.View());
			if (!goOn)
			{
				break;
			}
		}
		// The line is null only when input ran out, not after a quit command broke the loop.
		if (line == null)
		{
			EngineHost.Quit(); // the end of input closes the game as quitting does
		}
		int thrown = EngineHost.Exceptions.Count;
		if (thrown > 0)
		{
			Console.WriteLine($"{thrown} exception(s) thrown, see standard error");
		}
		// The exit code is 0 even when exceptions were recorded. Only the message above reports
		// them.
		return 0;
	}
}
