// Stand-in for Unity's event system (UnityEngine.EventSystems): the pointer handler interfaces, PointerEventData and
// EventSystem.current.IsPointerOverGameObject(). There is no screen: the host names the UI object its pointer is on
// (EngineHost.Click, Hover, Drag... below) and the events go where Unity's raycast would have sent them.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		// Screen position of the pointer, in pixels.
		public Vector2 position { get; set; }

		// Where the pointer went down.
		public Vector2 pressPosition { get; set; }
	}

	public class EventSystem : Behaviour
	{
		public static EventSystem current
		{
			get
			{
				foreach (EventSystem system in Engine.AllComponents<EventSystem>())
				{
					if (system.enabled)
					{
						return system;
					}
				}
				return null;
			}
		}

		public bool IsPointerOverGameObject()
		{
			return Pointer.Hovered != null && Pointer.Reachable(Pointer.Hovered);
		}
	}

	// The host's pointers: the mouse (hovers, presses, clicks) and one touch that drags (the joystick).
	internal static class Pointer
	{
		internal static GameObject Hovered;
		internal static GameObject Pressed;
		internal static GameObject Dragged;
		internal static PointerEventData DragData;

		internal static void Install()
		{
			Hovered = null;
			Pressed = null;
			Dragged = null;
			DragData = null;
		}

		// A UI object is one a raycast can hit: it draws (Image, Text), is a control, or handles pointer events.
		internal static bool IsUI(GameObject go)
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Image || c is Text || c is Button || c is Toggle || c is Slider || c is IPointerDownHandler
					|| c is IPointerUpHandler || c is IPointerEnterHandler || c is IPointerExitHandler || c is IDragHandler)
				{
					return true;
				}
			}
			return false;
		}

		// Alive, active, and no enabled CanvasGroup on it or above it lets raycasts through.
		internal static bool Reachable(GameObject go)
		{
			if (go == null || !go.activeInHierarchy)
			{
				return false;
			}
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.blocksRaycasts)
					{
						return false;
					}
				}
			}
			return true;
		}

		// The active UI object of that name that the pointer can reach (the first in creation order), or null.
		internal static GameObject Find(string name)
		{
			Engine.RunStarts(); // as in Unity, what a load built has started before the event system's update
			if (name == null)
			{
				return null;
			}
			foreach (GameObject go in Engine.WorldObjects())
			{
				if (go.name == name && IsUI(go) && Reachable(go))
				{
					return go;
				}
			}
			Engine.Log($"[ui] no reachable UI object named {name}");
			return null;
		}

		internal static PointerEventData Data(GameObject go)
		{
			Vector2 at = go != null ? (Vector2)go.transform.position : Vector2.zero;
			return new PointerEventData(EventSystem.current) { position = at, pressPosition = at };
		}

		// Unity's rule: the event goes to the nearest object, from this one up its parents, that handles it.
		internal static GameObject Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			{
				bool handled = false;
				foreach (T handler in t.GetComponents<T>())
				{
					if (handler is Behaviour b && !b.isActiveAndEnabled)
					{
						continue;
					}
					handled = true;
					Guard(() => call(handler, data));
				}
				if (handled)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		// Like Unity's event system, an exception in a handler is logged and the host goes on.
		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
			}
		}

		private static List<GameObject> Chain(GameObject go)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			{
				chain.Add(t.gameObject);
			}
			return chain;
		}

		// The pointer moves onto target (null: onto no UI): exit for the objects it leaves, enter for those it comes over.
		internal static void MoveTo(GameObject target)
		{
			GameObject old = Hovered != null ? Hovered : null;
			if (ReferenceEquals(old, target))
			{
				return;
			}
			List<GameObject> oldChain = Chain(old);
			List<GameObject> newChain = Chain(target);
			Hovered = target;
			PointerEventData data = Data(target);
			foreach (GameObject go in oldChain)
			{
				if (!newChain.Contains(go) && go.activeInHierarchy)
				{
					SendHere<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
				}
			}
			for (int i = newChain.Count - 1; i >= 0; i--)
			{
				if (!oldChain.Contains(newChain[i]))
				{
					SendHere<IPointerEnterHandler>(newChain[i], data, (h, d) => h.OnPointerEnter(d));
				}
			}
		}

		private static void SendHere<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call)
		{
			foreach (T handler in go.GetComponents<T>())
			{
				if (!(handler is Behaviour b) || b.isActiveAndEnabled)
				{
					Guard(() => call(handler, data));
				}
			}
		}

		internal static void Down(GameObject target)
		{
			MoveTo(target);
			EngineHost.MouseDown();
			Pressed = target;
			if (target != null)
			{
				Send<IPointerDownHandler>(target, Data(target), (h, d) => h.OnPointerDown(d));
			}
		}

		// Release over target: pointer up goes to the object pressed; released over that same object, it is a click.
		internal static void Up(GameObject target)
		{
			MoveTo(target);
			GameObject pressed = Pressed;
			Pressed = null;
			if (pressed != null && pressed.activeInHierarchy)
			{
				Send<IPointerUpHandler>(pressed, Data(pressed), (h, d) => h.OnPointerUp(d));
			}
			EngineHost.MouseUp();
			if (target != null && ReferenceEquals(pressed, target) && Reachable(target))
			{
				Click(target);
			}
		}

		private static void Click(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				Button button = t.GetComponent<Button>();
				if (button != null && button.enabled)
				{
					Guard(() => button.onClick.Invoke());
					return;
				}
				Toggle toggle = t.GetComponent<Toggle>();
				if (toggle != null && toggle.enabled)
				{
					Guard(() => toggle.isOn = !toggle.isOn);
					return;
				}
			}
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public static partial class EngineHost
	{
		// A click on the active UI object of that name: pointer enter, down, up, then its Button's onClick or its Toggle
		// flips. Mouse button 0 goes down and up for the next frame. name null (or no reachable UI object of that name,
		// e.g. under a CanvasGroup that blocks no raycasts): a click on no UI. Returns whether a UI object was hit.
		public static bool Click(string name)
		{
			GameObject target = Pointer.Find(name);
			Pointer.Down(target);
			Pointer.Up(target);
			return target != null;
		}

		// The pointer comes over the object (pointer exit on what it was over, pointer enter on this one).
		public static bool Hover(string name)
		{
			GameObject target = Pointer.Find(name);
			if (target != null)
			{
				Pointer.MoveTo(target);
			}
			return target != null;
		}

		// A touch drags on the object (the joystick): the first drag presses it (pointer down), then the touch is
		// (dx, dy) pixels from where it went down (drag). It does not move the mouse pointer.
		public static bool Drag(string name, float dx, float dy)
		{
			GameObject target = Pointer.Find(name);
			if (target == null)
			{
				return false;
			}
			if (!ReferenceEquals(Pointer.Dragged, target))
			{
				if (Pointer.Dragged != null)
				{
					Release(Pointer.Dragged.name);
				}
				Pointer.Dragged = target;
				Pointer.DragData = Pointer.Data(target);
				Pointer.Send<IPointerDownHandler>(target, Pointer.DragData, (h, d) => h.OnPointerDown(d));
			}
			Pointer.DragData.position = Pointer.DragData.pressPosition + new Vector2(dx, dy);
			Pointer.Send<IDragHandler>(target, Pointer.DragData, (h, d) => h.OnDrag(d));
			return true;
		}

		// The dragging touch lifts from the object (pointer up).
		public static bool Release(string name)
		{
			GameObject dragged = Pointer.Dragged;
			if (dragged == null || dragged.name != name)
			{
				return false;
			}
			PointerEventData data = Pointer.DragData;
			Pointer.Dragged = null;
			Pointer.DragData = null;
			Pointer.Send<IPointerUpHandler>(dragged, data, (h, d) => h.OnPointerUp(d));
			return true;
		}

		// The mouse moves the Slider of that name to value (clamped to its range); its listeners hear the change.
		public static bool Slide(string name, float value)
		{
			GameObject target = Pointer.Find(name);
			Slider slider = target != null ? target.GetComponent<Slider>() : null;
			if (slider == null || !slider.enabled)
			{
				return false;
			}
			Pointer.MoveTo(target);
			MouseDown();
			Pointer.Guard(() => slider.value = value);
			MouseUp();
			return true;
		}
	}
}
