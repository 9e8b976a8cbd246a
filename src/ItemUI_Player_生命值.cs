/*
 * Player health bar that animates in both directions: on damage the real fill drops at once and
 * the ghost eases down to it, and on healing the ghost jumps up in the heal colour while the real
 * fill eases up to it.
 */
using UnityEngine;

public class ItemUI_Player_生命值 : ItemUI_生命值
{
    public Color _虚_扣血;
    public Color _虚_回血;
    bool _is扣血; //表达当前实 血量 比 虚 血量 多还是少

    protected override void Update()
    {
        if (_is扣血)
        {
            _Img_虚.fillAmount = Mathf.Lerp(_Img_虚.fillAmount, _Img_实.fillAmount, Time.deltaTime * 3);
        }
        else
        {
            _Img_实.fillAmount = Mathf.Lerp(_Img_实.fillAmount, _Img_虚.fillAmount, Time.deltaTime * 3);
        }
    }

    public override void F_SetVal(float currVal, float maxVal)
    {
        float 比值 = currVal / maxVal;
        float 实值 = _Img_实.fillAmount;
        // Compares against the current real fill rather than the last target, and an equal ratio
        // counts as healing.
        if (比值 >= 实值)//回血
        {
            _is扣血 = false;
            _Img_虚.color = _虚_回血;
            _Img_虚.fillAmount = 比值;
        }
        else
        {
            _is扣血 = true;
            _Img_虚.color = _虚_扣血;
            _Img_实.fillAmount = 比值;
        }
    }
}
