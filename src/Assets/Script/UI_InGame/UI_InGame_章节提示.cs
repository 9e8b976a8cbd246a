/*
 * Shows the chapter banner only on the first entry into the scene: fade in for 1s, hold for 2s,
 * fade out for 2s. The first-entry flag is cleared and saved as soon as the sequence starts, not
 * when it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI_InGame_章节提示 : MonoBehaviour
{
    public CanvasGroup _CG;


    void Start()
    {
        //默认值
        _CG.alpha = 0f;//设置为0
    }
    public void F_进入游戏()
    {
        if (MyDataManager.Instance._mPlayerData._第一次进场景)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(_CG.DOFade(1f, 1f));
            seq.AppendInterval(2f);
            seq.Append(_CG.DOFade(0f, 2f));

            MyDataManager.Instance._mPlayerData._第一次进场景 = false;
            MyDataManager.Instance.F_保存数据();
        }
    }
}
