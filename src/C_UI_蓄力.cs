/*
 * Drives the charge meter: a fill image shows the charge ratio, and a row of bead images fades in
 * or out over 0.3 seconds to show how many beads are held.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_UI_蓄力 : MonoBehaviour
{
    [SerializeField]
    private Image _Img_实;
    [SerializeField]
    private List<Image> _List_豆子图片;
    public GameObject _豆子锁1;
    public GameObject _豆子锁2;

    public void F_SetVal(float currVal, float maxVal)
    {
        float 比值 = currVal / maxVal;
        _Img_实.fillAmount = 比值;
    }

    /// <summary>
    /// Beads 0 to val-1 fade in and the rest fade out, so val must not exceed the list count; with
    /// val 2 and four images, images 0 and 1 light and 2 and 3 dim.
    /// </summary>
    public void F_Set豆子(int val)
    {
        int i = 0;
        //第val个，包括val亮起。
        for(; i < val;i++)
        {
            _List_豆子图片[i].DOFade(1, 0.3f);//亮
        }
        //其余暗掉
        for (; i < _List_豆子图片.Count; i++)
        {
            _List_豆子图片[i].DOFade(0, 0.3f); //暗
        }
    }
}
