/*
 * Shows the pointer object while the cursor is over this UI element and hides it at start and when
 * the cursor leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class C_Button_三角指针 : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject _GO_三角指针;

    private void Start()
    {
        _GO_三角指针.SetActive(false);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        _GO_三角指针.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _GO_三角指针.SetActive(false);
    }
}
