/*
 * Author panel that swaps between name buttons and link buttons by tweening their X scale.
 * Clicking a name shows the link panel with only that author's link active, and a click on empty
 * space switches back. _IsTween blocks overlapping swaps, and _IsCanSee records which panel is
 * showing. The tweens use unscaled time, so they still play when timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class UI_MainMenu_作者 : MonoBehaviour
{
    public Button _Btn_zaltatix;
    public Button _Btn_torvenex;
    public Button _Btn_Link_zaltatix;
    public Button _Btn_Link_torvenex;
    public CanvasGroup _CG_文字Btn;
    public CanvasGroup _CG_跳转Btn;


    public Transform _Tsf_文字Btn;
    public Transform _Tsf_跳转Btn;


    /// <summary>
    /// Seconds per half of a swap, so a full swap takes 0.2 + 0.2 = 0.4s.
    /// </summary>
    private float _Speed = 0.2f;//动画速度
    private bool _IsTween;//补间中
    private bool _IsCanSee;//可见状态
    void Start()
    {
        //默认值
        _CG_文字Btn.transform.localScale = new Vector3(1f, 1f, 1f);
        _CG_文字Btn.alpha = 1f;
        _CG_文字Btn.blocksRaycasts = true;

        // The link panel starts collapsed on X with raycasts off. Alpha stays 1, so the scale
        // alone hides it.
        _CG_跳转Btn.transform.localScale = new Vector3(0f, 1f, 1f);
        _CG_跳转Btn.alpha = 1f;
        _CG_跳转Btn.blocksRaycasts = false;

        _Btn_zaltatix.onClick.AddListener(() =>
        {
            F_显示_Link();
            Debug.LogError("zaltatix");
            // These run even when F_显示_Link returns early because the panel is already open, so
            // clicking the other name swaps the author in place.
            _Btn_Link_zaltatix.gameObject.SetActive(true);
            _Btn_Link_torvenex.gameObject.SetActive(false);
        });
        _Btn_torvenex.onClick.AddListener(() =>
        {
            F_显示_Link();
            Debug.LogError("torvenex");
            _Btn_Link_zaltatix.gameObject.SetActive(false);
            _Btn_Link_torvenex.gameObject.SetActive(true);
        });

        _Btn_Link_zaltatix.onClick.AddListener(() =>
        {
            //跳转到
            Application.OpenURL("https://creator.example/space/1001");
            Debug.LogError("_Btn_Link_zaltatix");
        });
        _Btn_Link_torvenex.onClick.AddListener(() =>
        {
            //跳转到
            Application.OpenURL("https://creator.example/space/1002");
            Debug.LogError("_Btn_Link_torvenex");
        });

    }

    void Update()
    {
        // IsPointerOverGameObject is true over any UI raycast target, so only clicks outside the
        // UI hide the links.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            F_隐藏_Link();
        }
    }

    private void F_显示_Link()
    {
        // A click during a swap is dropped, not queued.
        if (_IsTween)
        {
            return;
        }

        if (_IsCanSee)
        {
            return;
        }

        _IsTween = true;

        //阻止误触
        _CG_文字Btn.blocksRaycasts = false;
        _Tsf_文字Btn.DOScaleX(0, _Speed)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                _Tsf_跳转Btn.DOScaleX(1, _Speed)
                    .SetUpdate(true)
                    .OnComplete(() =>
                    {
                        _CG_跳转Btn.blocksRaycasts = true;
                        _IsCanSee = true;
                        _IsTween = false;
                    });
            });

    }
    private void F_隐藏_Link()
    {
        if (_IsTween)
        {
            return;
        }
        if (!_IsCanSee)
        {
            return;
        }

        _IsTween = true;

        //阻止误触
        _CG_跳转Btn.blocksRaycasts = false;
        _Tsf_跳转Btn.DOScaleX(0, _Speed)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                _Tsf_文字Btn.DOScaleX(1, _Speed)
                    .SetUpdate(true)
                    .OnComplete(() =>
                    {
                        _CG_文字Btn.blocksRaycasts = true;
                        _IsCanSee = false;
                        _IsTween = false;
                    });
            });
    }


    private void OnDestroy()
    {
        // Kills the running tweens so their completion callbacks don't touch this object after it
        // is destroyed.
        _Tsf_文字Btn.DOKill();
        _Tsf_跳转Btn.DOKill();
    }
}
