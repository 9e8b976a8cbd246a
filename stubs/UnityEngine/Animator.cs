// Stand-in for Unity's Animator and its clips: the clips come as data from the object's file (name, length, loop,
// events that call a method by name, windows that switch a child object on); Play, SetTrigger, speed,
// runtimeAnimatorController.animationClips. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A clip as the prefab files give it: {"name","length","loop","events":[...],"active":[...]}.</summary>
	[Serializable]
	public class AnimationClip
	{
		public string name;
		public float length;
		public bool loop;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		public List<AnimationWindow> active = new List<AnimationWindow>();
	}

	/// <summary>{"time","function","float"}: at that time the method named function is called (with the float if it takes one).</summary>
	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string function;
		public float @float;
	}

	/// <summary>{"path","from","to"}: the child at path is on while the clip time is in [from, to), off otherwise.</summary>
	[Serializable]
	public class AnimationWindow
	{
		public string path;
		public float from;
		public float to;
	}

	public class RuntimeAnimatorController
	{
		private readonly Animator _animator;

		internal RuntimeAnimatorController(Animator animator)
		{
			_animator = animator;
		}

		public AnimationClip[] animationClips => _animator.clips.ToArray();
	}

	public class Animator : Behaviour
	{
		private static readonly HashSet<string> s_warned = new HashSet<string>();

		/// <summary>Filled from the prefab file; the first clip is the default state, played when nothing else was asked.</summary>
		public List<AnimationClip> clips = new List<AnimationClip>();

		[NonSerialized] private AnimationClip _clip;
		[NonSerialized] private float _time;
		[NonSerialized] private bool _begun;
		[NonSerialized] private AnimationClip _shown;
		[NonSerialized] private RuntimeAnimatorController _controller;

		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController => _controller ??= new RuntimeAnimatorController(this);

		/// <summary>The playing clip's name (null before the first animation step).</summary>
		public string CurrentClipName => _clip?.name;

		internal static void Install()
		{
			s_warned.Clear();
			Engine.AnimationStep -= StepAll;
			Engine.AnimationStep += StepAll;
		}

		/// <summary>Starts the named clip from 0; the clip already playing goes on from its time, as Unity's Play does.</summary>
		public void Play(string stateName)
		{
			AnimationClip clip = Find(stateName);
			if (clip == null)
			{
				Engine.Log($"Animator.Play: \"{name}\" has no state \"{stateName}\"");
				return;
			}
			if (clip != _clip)
			{
				Begin(clip);
			}
		}

		/// <summary>There is no state graph: a trigger starts the clip of the same name, if there is one.</summary>
		public void SetTrigger(string name)
		{
			AnimationClip clip = Find(name);
			if (clip != null)
			{
				Begin(clip);
			}
		}

		internal override void _OnEnableChange(bool on)
		{
			base._OnEnableChange(on);
			if (!on)
			{
				// back to the default state when enabled again
				_clip = null;
			}
		}

		private AnimationClip Find(string clipName) => clips.FirstOrDefault(c => c != null && c.name == clipName);

		private void Begin(AnimationClip clip)
		{
			_clip = clip;
			_time = 0f;
			_begun = false;
		}

		private static void StepAll(float dt)
		{
			foreach (Animator a in Engine.AllComponents<Animator>())
			{
				if (a.isActiveAndEnabled && a.speed > 0f)
				{
					a.Advance(dt);
				}
			}
		}

		private void Advance(float dt)
		{
			if (_clip == null)
			{
				AnimationClip first = clips.FirstOrDefault(c => c != null);
				if (first == null)
				{
					return;
				}
				Begin(first);
			}
			AnimationClip clip = _clip;
			float from = _time;
			float to = from + dt * Math.Max(speed, 0f);
			bool fromIncluded = !_begun;
			_begun = true;
			if (clip.loop && clip.length > 1E-04f)
			{
				while (to >= clip.length)
				{
					_time = clip.length;
					if (!Fire(clip, from, clip.length, fromIncluded))
					{
						return;
					}
					to -= clip.length;
					from = 0f;
					fromIncluded = true;
				}
			}
			else
			{
				to = Math.Min(to, clip.length);
			}
			_time = to;
			if (!Fire(clip, from, to, fromIncluded))
			{
				return;
			}
			Show(clip, _time);
		}

		/// <summary>Calls the events whose time is in (from, to] ([from, to] when the clip has just begun); false if the clip changed.</summary>
		private bool Fire(AnimationClip clip, float from, float to, bool fromIncluded)
		{
			if (clip.events == null)
			{
				return true;
			}
			foreach (AnimationEvent e in clip.events.OrderBy(e => e.time))
			{
				if ((fromIncluded ? e.time >= from : e.time > from) && e.time <= to && !string.IsNullOrEmpty(e.function))
				{
					Engine.SendMessage(gameObject, e.function, e.@float);
					if (_clip != clip || !isActiveAndEnabled)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>Switches the clip's window children on or off for this time, and off those of the clip shown before.</summary>
		private void Show(AnimationClip clip, float time)
		{
			Dictionary<string, bool> on = new Dictionary<string, bool>();
			if (_shown != null && _shown != clip && _shown.active != null)
			{
				foreach (AnimationWindow w in _shown.active)
				{
					on[w.path ?? ""] = false;
				}
			}
			if (clip.active != null)
			{
				foreach (AnimationWindow w in clip.active)
				{
					on[w.path ?? ""] = false;
				}
				foreach (AnimationWindow w in clip.active)
				{
					if (time >= w.from && time < w.to)
					{
						on[w.path ?? ""] = true;
					}
				}
			}
			_shown = clip;
			foreach (KeyValuePair<string, bool> kv in on)
			{
				SetChild(kv.Key, kv.Value);
			}
		}

		private void SetChild(string path, bool on)
		{
			Transform child = transform.Find(path ?? "");
			if (child == null)
			{
				if (s_warned.Add(name + "/" + path))
				{
					Engine.Log($"Animator: \"{name}\" has no child \"{path}\" to switch");
				}
				return;
			}
			if (child.gameObject.activeSelf != on)
			{
				child.gameObject.SetActive(on);
			}
		}
	}
}
