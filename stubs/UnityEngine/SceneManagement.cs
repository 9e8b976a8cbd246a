// Stand-in for Unity's scene management (UnityEngine.SceneManagement, AsyncOperation): build list, scene switching from .scene.json files.
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class AsyncOperation
	{
		internal readonly string _SceneName;
		internal readonly int _BuildIndex;
		internal int _Steps;
		float _Progress;

		internal AsyncOperation(string sceneName, int buildIndex)
		{
			_SceneName = sceneName;
			_BuildIndex = buildIndex;
		}

		public bool allowSceneActivation { get; set; } = true;

		// 0 -> 0.9 while loading; stays at 0.9 until activation is allowed; 1 once the scene is active.
		public float progress => _Progress;

		internal const int LoadFrames = 3;

		internal void _Advance()
		{
			if (_Steps < LoadFrames)
			{
				_Steps++;
				_Progress = _Steps >= LoadFrames ? 0.9f : 0.9f * _Steps / LoadFrames;
			}
		}

		internal bool _Ready => _Steps >= LoadFrames && allowSceneActivation;

		internal void _Finish()
		{
			_Progress = 1f;
		}
	}

	public static partial class EngineHost
	{
		// Switches to a scene of the build list at once (the host's first scene, tests).
		public static void LoadSceneNow(int buildIndex)
		{
			List<string> scenes = ProjectSettings.Scenes;
			if (buildIndex < 0 || buildIndex >= scenes.Count)
			{
				throw new System.ArgumentOutOfRangeException(nameof(buildIndex), $"scene {buildIndex} is not in the build list ({scenes.Count} scenes)");
			}
			SceneManager._Switch(scenes[buildIndex], buildIndex);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string _Name;
		readonly int _BuildIndex;

		internal Scene(string name, int buildIndex)
		{
			_Name = name;
			_BuildIndex = buildIndex;
		}

		public string name => _Name ?? "";

		public int buildIndex => _Name == null ? -1 : _BuildIndex;
	}

	public static class SceneManager
	{
		static string _ScenesDir = "Scenes";
		static Scene _Active;
		static readonly List<AsyncOperation> _Pending = new List<AsyncOperation>();

		// Host: the folder holding <SceneName>.scene.json.
		internal static void SetScenesDir(string dir)
		{
			_ScenesDir = dir;
		}

		// Engine.Reset: no scene active, nothing pending; loads advance at the end of each frame.
		internal static void Install()
		{
			_Active = default;
			_Pending.Clear();
			Engine.EndOfFrame += _EndOfFrame;
		}

		public static Scene GetActiveScene() => _Active;

		// Switches at the end of this frame, ahead of pending asynchronous loads.
		public static void LoadScene(int sceneBuildIndex)
		{
			Request(sceneBuildIndex, null, true);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) => Request(ProjectSettings.Scenes.IndexOf(sceneName), sceneName, false);

		static AsyncOperation Request(int buildIndex, string label, bool now)
		{
			List<string> scenes = ProjectSettings.Scenes;
			if (buildIndex < 0 || buildIndex >= scenes.Count)
			{
				Engine.Log($"[Scene] error: scene '{label ?? buildIndex.ToString()}' is not in the build list");
				return null;
			}
			AsyncOperation op = new AsyncOperation(scenes[buildIndex], buildIndex);
			if (now)
			{
				op._Steps = AsyncOperation.LoadFrames - 1;
				_Pending.Insert(0, op);
			}
			else
			{
				_Pending.Add(op);
			}
			return op;
		}

		// Once a frame, after the destroy queue: loading advances; the first ready load switches the scene.
		static void _EndOfFrame()
		{
			if (_Pending.Count == 0)
			{
				return;
			}
			foreach (AsyncOperation op in _Pending.ToArray())
			{
				op._Advance();
			}
			AsyncOperation first = _Pending[0];
			if (first._Ready)
			{
				_Pending.RemoveAt(0);
				try
				{
					_Switch(first._SceneName, first._BuildIndex);
				}
				catch (System.Exception e)
				{
					Engine.ReportException(e);
				}
				first._Finish();
			}
		}

		// Unload the current scene (all but DontDestroyOnLoad objects), then build the new one from its file.
		internal static void _Switch(string name, int buildIndex)
		{
			Engine.DestroySceneObjects();
			_Active = new Scene(name, buildIndex);
			string file = Path.Combine(_ScenesDir, name + ".scene.json");
			if (!File.Exists(file))
			{
				Engine.Log($"[Scene] warning: no scene file {file}; '{name}' is empty");
				return;
			}
			AssetLoader.BuildScene(file);
			Engine.Log($"[Scene] loaded '{name}' ({buildIndex})");
		}
	}
}
