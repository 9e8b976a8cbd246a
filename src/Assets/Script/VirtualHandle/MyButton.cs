/*
 * Turns pointer down and up on this UI element into the _Down and _Up events. Both start with
 * empty handlers, so they can be invoked with no subscriber.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    public event System.Action _Down = () => {};
    public event System.Action _Up=()=> { };
    public void OnPointerDown(PointerEventData eventData)
    {
        _Down();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _Up();
    }
}
