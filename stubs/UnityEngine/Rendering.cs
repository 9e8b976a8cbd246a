// Stand-in for Unity's rendering and audio components (Camera, SpriteRenderer, ParticleSystem, AudioSource, AudioClip,
// AudioListener, CanvasGroup, Sprite): no screen and no sound device; played clips and particle bursts are logged.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal const float ScreenWidth = 1920f;
		internal const float ScreenHeight = 1080f;

		[SerializeField] private float _orthographicSize = 5f;
		[SerializeField] private float _aspect = ScreenWidth / ScreenHeight;

		public static Camera main
		{
			get
			{
				foreach (Camera camera in Engine.AllComponents<Camera>())
				{
					if (camera.enabled && camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		public float orthographicSize
		{
			get => _orthographicSize;
			set => _orthographicSize = value;
		}

		public float aspect => _aspect;

		// Orthographic view centred on the camera: its height is 2 * orthographicSize world units, its width that times aspect,
		// spread over a 1920x1080 screen whose origin is the bottom left corner. z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = _orthographicSize;
			float halfWidth = _orthographicSize * _aspect;
			float x = ScreenWidth * 0.5f + (position.x - eye.x) / halfWidth * ScreenWidth * 0.5f;
			float y = ScreenHeight * 0.5f + (position.y - eye.y) / halfHeight * ScreenHeight * 0.5f;
			return new Vector3(x, y, position.z - eye.z);
		}
	}

	public class SpriteRenderer : Component
	{
		[SerializeField] private Color _color = Color.white;

		public Color color
		{
			get => _color;
			set => _color = value;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
			if (gameObject.activeInHierarchy)
			{
				Engine.Log("[particles] " + name);
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }

		internal static void Install()
		{
			pause = false;
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip _clip;
		[SerializeField] private float _volume = 1f;
		[SerializeField] private bool _ignoreListenerPause;

		public AudioClip clip
		{
			get => _clip;
			set => _clip = value;
		}

		public float volume
		{
			get => _volume;
			set => _volume = Mathf.Clamp01(value);
		}

		public bool ignoreListenerPause
		{
			get => _ignoreListenerPause;
			set => _ignoreListenerPause = value;
		}

		public void Play()
		{
			Emit(_clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			Emit(clip);
		}

		private void Emit(AudioClip clip)
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			if (AudioListener.pause && !_ignoreListenerPause)
			{
				return;
			}
			Engine.Log("[audio] " + clip.name);
		}
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] private float _alpha = 1f;
		[SerializeField] private bool _blocksRaycasts = true;

		public float alpha
		{
			get => _alpha;
			set => _alpha = Mathf.Clamp01(value);
		}

		public bool blocksRaycasts
		{
			get => _blocksRaycasts;
			set => _blocksRaycasts = value;
		}
	}
}
