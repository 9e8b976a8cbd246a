/*
 * Makes a 2D camera follow the player on the x axis, clamped so the view never goes past the left
 * and right boundary markers, and moves each parallax layer against the camera's x. Start sets the
 * static instance and works out the clamp range from the orthographic half width. If the scene is
 * no wider than the view, the camera is centred once and LateUpdate returns at once after that.
 * OnDestroy clears the static instance, so a shake requested with no live controller does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameSceneController : MonoBehaviour
{
	private static GameSceneController _mInstance;

	public Transform _Tsf_Player;

	public Transform _Tsf_CameraPos;

	public Camera _Camera;

	public Transform _Tsf_背景层远1;

	public Transform _Tsf_背景层远;

	public Transform _Tsf_背景层近;

	public Transform _Tsf_场景层;

	public Transform _Tsf_前景层;

	public Transform _Tsf_左边界;

	public Transform _Tsf_右边界;

	public bool _保持中间;

	private float _CameraMaxX;

	private float _CameraMinX;

	/// <summary>
	/// Resets the camera's local offset before each shake so that shakes started one after another
	/// don't leave the camera drifting. The shake moves the camera relative to its parent
	/// _Tsf_CameraPos, which LateUpdate places every frame.
	/// </summary>
	public static void F_屏幕震动(float 持续时间 = 0.5f, float 震动幅度 = 0.1f, int 震动频率 = 10)
	{
		if (_mInstance && _mInstance._Camera)
		{
			_mInstance._Camera.transform.localPosition = Vector3.zero;
			_mInstance._Camera.DOShakePosition(持续时间, 震动幅度, 震动频率);
		}
	}

	private void Start()
	{
		_mInstance = this;
		// Example: an orthographic size of 5 at a 16:9 aspect gives a half width of about 8.89.
		float 相机半宽 = Camera.main.orthographicSize * Camera.main.aspect;
		_保持中间 = false;
		_CameraMinX = _Tsf_左边界.position.x + 相机半宽;
		_CameraMaxX = _Tsf_右边界.position.x - 相机半宽;
		float 场景宽度 = _Tsf_右边界.position.x - _Tsf_左边界.position.x;
		// Example: bounds at -5 and 10 give a width of 15, while the view spans 17.8, so the
		// camera is pinned at the centre x of 2.5 and never follows the player.
		if (相机半宽 * 2f >= 场景宽度)
		{
			_保持中间 = true;
			_Tsf_CameraPos.position = new Vector3((_Tsf_右边界.position.x + _Tsf_左边界.position.x) / 2f, 0f, -15f);
		}
	}

	private void OnDestroy()
	{
		_mInstance = null;
	}

	private void LateUpdate()
	{
		if (_保持中间)
		{
			return;
		}
		// The player is looked up by tag each frame until it is found, and the camera stays still
		// in those frames.
		if (_Tsf_Player == null)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
			if (gameObject)
			{
				_Tsf_Player = gameObject.transform;
			}
		}
		else
		{
			float 相机X = _Tsf_Player.position.x;
			if (相机X < _CameraMinX)
			{
				相机X = _CameraMinX;
			}
			else if (相机X > _CameraMaxX)
			{
				相机X = _CameraMaxX;
			}
			_Tsf_CameraPos.position = new Vector3(相机X, 0f, -15f);
			F_前景层(相机X);
			F_背景层近(相机X);
			F_背景层远(相机X);
			F_背景层远1(相机X);
		}
	}

	private void F_前景层(float playerX)
	{
		// Each layer moves opposite the camera, and farther layers use smaller factors. Example at
		// camera x 10: foreground -2, near background -1.2, far background -0.5, and the farthest
		// layer (factor 0) stays at 0.
		float x = -playerX * 0.2f;
		_Tsf_前景层.position = new Vector2(x, 0f);
	}

	private void F_背景层近(float playerX)
	{
		float x = -playerX * 0.12f;
		_Tsf_背景层近.position = new Vector2(x, 0f);
	}

	private void F_背景层远(float playerX)
	{
		float x = -playerX * 0.05f;
		_Tsf_背景层远.position = new Vector2(x, 0f);
	}

	private void F_背景层远1(float playerX)
	{
		float x = -playerX * 0f;
		_Tsf_背景层远1.position = new Vector2(x, 0f);
	}
}
