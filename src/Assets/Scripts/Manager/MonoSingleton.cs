using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _mInstance;

	public static T Instance
	{
		get
		{
			if (_mInstance == null)
			{
				_mInstance = Object.FindObjectOfType<T>();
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
		if (_mInstance == null || _mInstance == this)
		{
			_mInstance = (T)this;
			Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			base.enabled = false;
			Object.Destroy(base.gameObject);
		}
	}

	public void Init()
	{
	}
}
