/*
 * Runs one LangJianKe enemy through a state machine keyed by StateType_Enemy_XiaoGuai, with each
 * LangJianKe state bound to this component via Init. Start wires the activity area, a hidden HP
 * bar and the hitbox damage before entering 站立. BeAttack lowers HP and builds up stagger to choose
 * 死亡 or 受击. The 追击 state feeds _连续移动撞墙次数, whose setter sends the enemy back to its start point
 * after 15 blocked paths.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;


public class C_敌人AI_LangJianKe : C_敌人AI_Base<StateType_Enemy_XiaoGuai, EnemyStateBase_LangJianKe>
{
    [HideInInspector]
    public C_活动范围 _C_活动范围;

    float _m连续移动撞墙次数;
    [HideInInspector]
    ItemUI_EnemyHP _UI_HP;
    [HideInInspector]
    Transform _Tsf_HP;

    public AudioClip _AudioC_刀狼砍击;
    public AudioClip _AudioC_小妖死亡;

    public void F_Ani_Play_AudioC_刀狼砍击()
    {
        AudioManager.Instance.F_Play_SFX(_AudioC_刀狼砍击);
    }


    /// <summary>
    /// 连续移动撞墙次数计时
    /// 设置时，达到15时归零，虚幻并淡出后回到初始点
    /// </summary>
    public float _连续移动撞墙次数
    {

        get
        {
            return _m连续移动撞墙次数;
        }
        set
        {
            _m连续移动撞墙次数 = value;
            // At 15, for example on the 15th blocked chase in a row, the counter resets and the
            // target is dropped. The enemy also turns 虚幻, so BeAttack ignores hits until the fade
            // completes.
            if (_m连续移动撞墙次数 >= 15)
            {
                _m连续移动撞墙次数 = 0;
                ChangeState(StateType_Enemy_XiaoGuai.站立);
                _Is虚幻 = true;
                _Is追击中 = false;
                _Tsf_玩家 = null;
                _Is视野范围内 = false;
                // The move to _StartPos happens only in the completion callback, after the 0.75 s
                // fade-out finishes.
                _SR_Model.DOFade(0, 0.75f).OnComplete(() =>
                {
                    _Is虚幻 = false;
                    transform.position = _StartPos;
                    _SR_Model.DOFade(1, 0.5f);
                });
            }
        }
    }
    private void Start()
    {
        _C_活动范围 = GetComponentInParent<C_活动范围>();
        _Is虚幻 = false;
        _UI_HP = GameManager.Instance.F_Get_ItemUI_EnemyHP();
        _UI_HP._可见性 = false;
        _UI_HP.F_SetVal(_Data._CurrHP, _Data._MaxHP);
        _Tsf_HP = transform.Find("Pos_HP");

        _C_攻击判断._伤害 = _Data._Atk;
        _C_攻击判断._击退力度 = 10;

        _FSM.states = new Dictionary<StateType_Enemy_XiaoGuai, EnemyStateBase_LangJianKe>()
        {
            { StateType_Enemy_XiaoGuai.站立, new EnemyState_LangJianKe_站立().Init(this)},
            { StateType_Enemy_XiaoGuai.散步, new EnemyState_LangJianKe_散步().Init(this)},
            { StateType_Enemy_XiaoGuai.追击, new EnemyState_LangJianKe_追击().Init(this)},
            { StateType_Enemy_XiaoGuai.攻击, new EnemyState_LangJianKe_攻击().Init(this)},
            { StateType_Enemy_XiaoGuai.受击, new EnemyState_LangJianKe_受击().Init(this)},
            { StateType_Enemy_XiaoGuai.死亡, new EnemyState_LangJianKe_死亡().Init(this)},

        };
        ChangeState(StateType_Enemy_XiaoGuai.站立); ;
    }

    public override void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        if (_Is虚幻)
            return;
        if (_Is死亡)
            return;
        base.BeAttack(atk_生命, atk_僵直, atk_击退力度, atk_Pos, atk_Is远程);
        _UI_HP._可见性 = true;
        _BeAttack_Pos = atk_Pos;
        _BeAttack_击退力度 = atk_击退力度;


        Debug.LogError($"{name}+{atk_生命}");



        _Data._CurrHP -= atk_生命;
        _UI_HP.F_SetVal(_Data._CurrHP, _Data._MaxHP);
        // HP may go negative; at or below zero the enemy grants experience and enters 死亡.
        if (_Data._CurrHP <= 0)
        {
            F_死亡_给玩家经验();
            ChangeState(StateType_Enemy_XiaoGuai.死亡);
        }

        _Data._Curr僵直数值 += atk_僵直;
        // For example, with max 8 and growth 4, hits adding 5 and then 5 give 10, which is at
        // least 8. The value resets, the max becomes 12 and 受击 plays.
        if (_Data._Curr僵直数值 >= _Data._Max僵直数值)
        {
            _Data._Curr僵直数值 = 0;
            _Data._Max僵直数值 += _Data._僵直数值增长;
            ChangeState(StateType_Enemy_XiaoGuai.受击);
        }
    }


    private void OnDestroy()
    {
        F_删除血条();
    }
    /// <summary>
    /// Shared by the death state and OnDestroy. Setting _UI_HP to null makes repeat calls do
    /// nothing and stops LateUpdate from moving the bar.
    /// </summary>
    public void F_删除血条()
    {
        if (_UI_HP != null)
        {
            GameObject.Destroy(_UI_HP.gameObject);
            _UI_HP = null;
        }
    }

    private void LateUpdate()
    {
        if (_UI_HP != null)
        {
            _UI_HP.F_SetPos(_Tsf_HP.position);
        }
    }
}
