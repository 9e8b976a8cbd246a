/*
 * Tip banner that starts transparent and lets clicks through; showing it sets the text and fades
 * it in over half a second, and hiding it fades it out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_InGame_Tips : MonoBehaviour
{
    public CanvasGroup _CG_前路不通;
    public Text _Text_前路不通;

    // Start is called before the first frame update
    void Start()
    {
        _CG_前路不通.blocksRaycasts = false;
        _CG_前路不通.alpha = 0;
    }

    public void F_显示Tips(string str)
    {
        _Text_前路不通.text = str;
        _CG_前路不通.DOFade(1, 0.5f);
    }

    public void F_隐藏Tips()
    {
        _CG_前路不通.DOFade(0, 0.5f);
    }
}
