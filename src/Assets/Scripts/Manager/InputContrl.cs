/*
 * Each frame, publishes static horizontal and vertical input values. These are the raw keyboard
 * axes plus the on-screen joystick, if an object with that tag was found in Start.
 */
using UnityEngine;

public class InputContrl : MonoSingleton<InputContrl>
{
	public static float Horizontal { get; private set; }

	public static float Vertical { get; private set; }

	public FloatingJoystick _FloatingJoystick { get; set; }

	public void F_IsOK()
	{
	}

	private void Start()
	{
		_FloatingJoystick = GameObject.FindGameObjectWithTag("虚拟摇杆")?.GetComponent<FloatingJoystick>();
	}

	private void Update()
	{
		if (_FloatingJoystick)
		{
			// The two inputs are added without clamping, so pushing both fully to the right gives
			// 2.
			Horizontal = Input.GetAxisRaw("Horizontal") + _FloatingJoystick.Horizontal;
			Vertical = Input.GetAxisRaw("Vertical") + _FloatingJoystick.Vertical;
		}
		else
		{
			Horizontal = Input.GetAxisRaw("Horizontal");
			Vertical = Input.GetAxisRaw("Vertical");
		}
	}
}
