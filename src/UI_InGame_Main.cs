/*
 * Main HUD panel. Start hides the experience and level displays and hooks the on-screen buttons to
 * GameManager input handlers, and F_注册玩家时绑定事件 connects the bars, bead display, level text and
 * experience text to the player's change events. Level and experience pop in for about 3.6 seconds
 * on each change. Pause shows both steadily with the gain text hidden, and resume hides them
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGame_Main : MonoBehaviour
{
    public GameObject _GO_定身术;

    [Header("进度条--表现相关")]
    public ItemUI_能量条 _能量条_生命;
    public ItemUI_能量条 _能量条_气力;
    public C_UI_蓄力 _C_蓄力;
    public ItemUI_能量条 _能量条_酒;

    [Header("经验--表现相关")]
    public ItemUI_能量条 _能量条_经验;
    public CanvasGroup _CG_等级;
    public Text _Text_等级;
    public Text _Text_经验;
    private CanvasGroup _CG_经验;

    [Header("按钮")]
    public Button _Btn_暂停游戏;

    public MyButton _Btn_棍花;
    public MyButton _Btn_重攻击;
    public Button _Btn_喝酒;
    public Button _Btn_跳跃;
    public Button _Btn_轻攻击;
    public Button _Btn_闪避;
    public Button _Btn_定身术;

    public MyButton _MyBtn_喝酒;
    public MyButton _MyBtn_跳跃;
    public MyButton _MyBtn_轻攻击;
    public MyButton _MyBtn_闪避;
    public MyButton _MyBtn_定身术;
    public Image _Img_定身术;

    public MyButton _MyBtn_快速升级;

    public Tween _tw_定身术CD;

    // Start is called before the first frame update
    void Start()
    {
        // The experience bar must carry a CanvasGroup; it is cached here for the fade sequences
        // and the pause toggles.
        _CG_经验 = _能量条_经验.GetComponent<CanvasGroup>();
        _CG_经验.alpha = 0;
        _CG_等级.alpha = 0;

        _Btn_暂停游戏.onClick.AddListener(()=>
        {
            GameManager.Instance.F_暂停游戏();
        });

        // GameManager.Instance must exist before this Start runs; none of these handlers are
        // removed in this class.
        _Btn_棍花._Down += GameManager.Instance.F_棍花Down;
        _Btn_棍花._Up += GameManager.Instance.F_棍花Up;
        _Btn_重攻击._Down += GameManager.Instance.F_重攻击Down;
        _Btn_重攻击._Up += GameManager.Instance.F_重攻击Up;
        _MyBtn_喝酒._Down += GameManager.Instance.F_喝酒;
        _MyBtn_跳跃._Down+= GameManager.Instance.F_跳跃;
        _MyBtn_轻攻击._Down += GameManager.Instance.F_轻攻击;
        _MyBtn_闪避._Down += GameManager.Instance.F_翻滚;
        _MyBtn_定身术._Down += GameManager.Instance.F_定身术;
        _MyBtn_快速升级._Down+= GameManager.Instance.F_快速升级;
    }

    public void F_显示()
    {
        if(_GO_定身术)
        {
            // The immobilise button is shown only once its tutorial flag is set.
            _GO_定身术.gameObject.SetActive(MyDataManager.Instance._PlayerData._教程_定身术教程);
        }
    }

    public void F_显示定身术()
    {
        _GO_定身术.gameObject.SetActive(true);
    }

    public void F_UI_定身术CD(float time)
    {
        // Killing the running tween restarts the cooldown, filling from 0 to 1 over time seconds
        // at a linear pace.
        _tw_定身术CD?.Kill();
        _Img_定身术.fillAmount = 0;
        _tw_定身术CD = _Img_定身术.DOFillAmount(1, time)
                                .SetEase(Ease.Linear);

    }

    public void F_注册玩家时绑定事件(PlayerController pc)
    {
        // These lambdas are anonymous and cannot be unsubscribed, so calling this method twice
        // makes every update run twice.
        pc._On_Curr生命_Change += (float curr, float max) =>
        {
            _能量条_生命.F_SetVal(curr, max);
        };
        pc._On_Curr气力_Change += (float curr, float max) =>
        {
            _能量条_气力.F_SetVal(curr, max);
        };
        pc._On_Curr蓄力_Change += (float curr, float max) =>
        {
            _C_蓄力.F_SetVal(curr, max);
        };
        pc._On_Curr豆子_Change += (int val) =>
        {
            _C_蓄力.F_Set豆子(val);
        };
        pc._On_Curr酒_Change += (float curr, float max) =>
        {
            _能量条_酒.F_SetVal(curr, max);
        };
        pc._On_Curr等级_Change += (int val) =>
        {
            _Text_等级.text = val.ToString();
            // Lock 1 shows below level 3 and lock 2 below level 6; at level 4 only lock 2 stays
            // visible.
            _C_蓄力._豆子锁1.SetActive(val < 3);
            _C_蓄力._豆子锁2.SetActive(val < 6);

            // Killing tweens that target the group restarts the popup, so repeated level-ups
            // extend the display instead of stacking; the sequence targets the group so that this
            // kill reaches it.
            _CG_等级.DOKill(false);
            Sequence s = DOTween.Sequence().SetTarget(_CG_等级);
            s.Append(_CG_等级.DOFade(1, 0.3f));
            s.AppendInterval(3);
            s.Append(_CG_等级.DOFade(0, 0.3f));
        };
        pc._On_Curr经验_Change += (float curr, float max, float step) =>
        {
            //step : -1为初始化
            if (step == -1)
            {
                _Text_经验.text = "";
                _能量条_经验.F_SetVal(curr, max);
            }
            else
            {
                // Example: a gain of 25 shows +25, fades in over 0.3 s, holds for 3 s, then fades
                // out over 0.3 s.
                _Text_经验.text = "+" + step.ToString();
                _能量条_经验.F_SetVal(curr, max);

                _CG_经验.DOKill(false);
                Sequence s = DOTween.Sequence().SetTarget(_CG_经验);
                s.Append(_CG_经验.DOFade(1, 0.3f));
                s.AppendInterval(3);
                s.Append(_CG_经验.DOFade(0, 0.3f));
            }

        };
    }


    public void F_暂停游戏()
    {
        _CG_等级.alpha = 1;
        _CG_经验.alpha = 1;
        // The gain text colour is stored with alpha 0 and reused by F_继续游戏 with alpha 1, so resume
        // depends on a pause having stored it.
        co_Text_经验 = _Text_经验.color;
        co_Text_经验.a = 0;
        _Text_经验.color = co_Text_经验;
    }
    Color co_Text_经验;

    public void F_继续游戏()
    {
        _CG_等级.alpha = 0;
        _CG_经验.alpha = 0;
        co_Text_经验.a = 1;
        _Text_经验.color = co_Text_经验;
    }
}
