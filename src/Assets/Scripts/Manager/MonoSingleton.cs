using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _mInstance;

	public static T Instance
	{
		get
		{
			// On first use this finds an existing component, or creates a new GameObject named
			// after the type.
			if (_mInstance == null)
			{
				_mInstance = FindObjectOfType<T>();
				if (_mInstance == null)
				{
					_mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _mInstance;
		}
	}

	protected virtual void Awake()
	{
		// The first instance survives scene loads. Later duplicates remove themselves.
		if (_mInstance == null || _mInstance == this)
		{
			_mInstance = (T)this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// The duplicate is disabled at once, because Destroy only takes effect at the end of
			// the frame.
			enabled = false;
			Destroy(gameObject);
		}
	}

	public void Init()
	{
	}
}
