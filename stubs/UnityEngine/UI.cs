// Stand-in for Unity's UI package (UnityEngine.UI): Button, Toggle, Slider, Image, Text and their events; what the game calls.
// Clicks reach Button and Toggle through the host's pointer (EngineHost.Click, in EventSystems.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class UnityEvent
	{
		private readonly List<Action> _listeners = new List<Action>();

		/// <summary>
		/// Takes a System.Action, where Unity's UnityEvent takes a UnityAction, and this stub has
		/// no RemoveListener, so a listener once added stays.
		/// </summary>
		public void AddListener(Action call)
		{
			_listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (Action call in _listeners.ToArray())
			{
				call();
			}
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<Action<T0>> _listeners = new List<Action<T0>>();

		public void AddListener(Action<T0> call)
		{
			_listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Action<T0> call in _listeners.ToArray())
			{
				call(arg0);
			}
		}
	}

	public class Button : Behaviour
	{
		private readonly UnityEvent _onClick = new UnityEvent();

		public UnityEvent onClick => _onClick;
	}

	public class Toggle : Behaviour
	{
		[SerializeField] private bool _isOn;
		private readonly UnityEvent<bool> _onValueChanged = new UnityEvent<bool>();

		public UnityEvent<bool> onValueChanged => _onValueChanged;

		public bool isOn
		{
			get => _isOn;
			set
			{
				if (_isOn == value)
				{
					return;
				}
				_isOn = value;
				_onValueChanged.Invoke(value);
			}
		}
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Unlike Unity's Slider, which has public minValue and maxValue properties and can round
		/// to whole numbers, this stub takes its range only from serialized data and never rounds
		/// the value.
		/// </summary>
		[SerializeField] private float minValue = 0f;
		[SerializeField] private float maxValue = 1f;
		[SerializeField] private float _value;
		private readonly UnityEvent<float> _onValueChanged = new UnityEvent<float>();

		public UnityEvent<float> onValueChanged => _onValueChanged;

		public float value
		{
			get => _value;
			set
			{
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (_value == clamped)
				{
					return;
				}
				_value = clamped;
				_onValueChanged.Invoke(clamped);
			}
		}
	}

	public class Image : Behaviour
	{
		[SerializeField] private Color _color = Color.white;
		[SerializeField] private Sprite _sprite;
		[SerializeField] private float _fillAmount = 1f;

		public Color color
		{
			get => _color;
			set => _color = value;
		}

		public Sprite sprite
		{
			get => _sprite;
			set => _sprite = value;
		}

		public float fillAmount
		{
			get => _fillAmount;
			set => _fillAmount = Mathf.Clamp01(value);
		}
	}

	public class Text : Behaviour
	{
		[SerializeField] private string _text = "";
		[SerializeField] private Color _color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);

		public string text
		{
			get => _text;
			set => _text = value ?? "";
		}

		public Color color
		{
			get => _color;
			set => _color = value;
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.UI;

	public static partial class EngineHost
	{
		// What a player would see of a UI element: active, enabled, not faded out by its CanvasGroups,
		// not scaled to nothing, and (Text, Image) with a colour that is not transparent.
		public static bool IsVisible(Component component)
		{
			if (component == null || !component.gameObject.activeInHierarchy)
			{
				return false;
			}
			if (component is Behaviour behaviour && !behaviour.enabled)
			{
				return false;
			}
			Vector3 scale = component.transform.lossyScale;
			if (scale.x == 0f || scale.y == 0f)
			{
				return false;
			}
			float alpha = 1f;
			for (Transform t = component.transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					alpha *= group.alpha;
				}
			}
			if (component is Text text)
			{
				alpha *= text.color.a;
			}
			else if (component is Image image)
			{
				alpha *= image.color.a;
			}
			return alpha > 0f;
		}
	}
}
