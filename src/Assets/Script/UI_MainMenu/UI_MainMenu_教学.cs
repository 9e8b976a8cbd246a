/*
 * Toggles the help panel by fading it and scaling it to full or zero over 0.25s in unscaled time.
 * _IsLook flips on every click, even while a tween is still playing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_MainMenu_教学 : MonoBehaviour
{
    public Button _Btn_教学;
    public CanvasGroup _CG;

    private bool _IsLook;

    void Start()
    {
        //默认值
        _CG.alpha = 0f;
        _CG.blocksRaycasts = false;
        _CG.transform.localScale = Vector3.zero;
        _IsLook = false;
        _Btn_教学.onClick.AddListener(() =>
        {
            if (_IsLook)
            {
                _CG.DOFade(0f, 0.25f).SetUpdate(true);
                _CG.transform.DOScale(0f, 0.25f).SetUpdate(true);
            }
            else
            {
                _CG.DOFade(1f, 0.25f).SetUpdate(true);
                _CG.transform.DOScale(1f, 0.25f).SetUpdate(true);
            }
            _IsLook = !_IsLook;
        });
    }

}
