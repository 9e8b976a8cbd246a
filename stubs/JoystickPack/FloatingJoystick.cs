// Stand-in for the Joystick Pack's FloatingJoystick: an on-screen stick that appears where the touch goes down;
// Horizontal and Vertical follow the drag from that point, up to length 1 at the handle's range, and go back to 0 on release.
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	[SerializeField] private float handleRange = 100f;
	private Vector2 _input = Vector2.zero;

	public float Horizontal => _input.x;

	public float Vertical => _input.y;

	public void OnPointerDown(PointerEventData eventData)
	{
		OnDrag(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector2 offset = (eventData.position - eventData.pressPosition) / handleRange;
		_input = offset.magnitude > 1f ? offset.normalized : offset;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_input = Vector2.zero;
	}
}
