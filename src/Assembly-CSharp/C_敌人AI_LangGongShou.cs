/*
 * Enemy controller that sets up a five-state machine, keeps an HP bar in sync and turns incoming
 * damage into state changes. Start takes an HP bar from GameManager, hides it, fills _FSM.states
 * with one state instance per type bound to this component through Init, and enters 站立. BeAttack
 * ignores hits while _Is虚幻 or _Is死亡 is set. Otherwise it records the hit position and knockback,
 * subtracts HP and accumulates 僵直. LateUpdate makes the bar follow _Tsf_HP, and OnDestroy removes
 * the bar.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_敌人AI_LangGongShou : C_敌人AI_Base<StateType_Enemy_LangGongShou, EnemyStateBase_LangGongShou>
{
    #region 可配置
    //obj
    public C_弓箭 _弓箭Prefab;
    //子物体
    [HideInInspector] private ItemUI_EnemyHP _UI_HP;
    [SerializeField] private Transform _Tsf_HP;


    //音效
    public AudioClip _AudioC_弓狼射箭;
    public AudioClip _AudioC_小妖死亡;
    #endregion

    private void Start()
    {
        _UI_HP = GameManager.Instance.F_Get_ItemUI_EnemyHP();
        _UI_HP._可见性 = false;
        _UI_HP.F_SetVal(_Data._CurrHP, _Data._MaxHP);

        Debug.LogError(string.Format("114514:::{0}" , _Dict_Anis_name_time["攻击"]));
        _FSM.states = new Dictionary<StateType_Enemy_LangGongShou, EnemyStateBase_LangGongShou>
        {
            { StateType_Enemy_LangGongShou.站立, new EnemyState_LangGongShou_站立().Init(this) },
            { StateType_Enemy_LangGongShou.攻击, new EnemyState_LangGongShou_攻击().Init(this) },
            { StateType_Enemy_LangGongShou.受击, new EnemyState_LangGongShou_受击().Init(this) },
            { StateType_Enemy_LangGongShou.追击, new EnemyState_LangGongShou_追击().Init(this) },
            { StateType_Enemy_LangGongShou.死亡, new EnemyState_LangGongShou_死亡().Init(this) },
        };

        ChangeState(StateType_Enemy_LangGongShou.站立);
    }
    public override void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        if (_Is虚幻)
        {
            return;
        }
        if (_Is死亡)
        {
            return;
        }
        base.BeAttack(atk_生命, atk_僵直, atk_击退力度, atk_Pos, atk_Is远程);
        _UI_HP._可见性 = true;

        // Stored here so the 受击 state's OnEnter can derive the knockback direction and speed from
        // them.
        _BeAttack_Pos = atk_Pos;
        _BeAttack_击退力度 = atk_击退力度;

        
        _Data._CurrHP -= atk_生命;
        _UI_HP.F_SetVal( _Data._CurrHP, _Data._MaxHP);
        if (_Data._CurrHP <= 0)
        {
            F_死亡_给玩家经验();
            ChangeState(StateType_Enemy_LangGongShou.死亡);
        }

            // Example: _Curr僵直数值 8, _Max僵直数值 10 and atk_僵直 3 give 11. That reaches the cap, so the
            // gauge resets to 0, the cap grows by _僵直数值增长 and the enemy enters 受击. Each stagger
            // therefore raises the amount the next one needs.
            _Data._Curr僵直数值 += atk_僵直;
        if (_Data._Curr僵直数值 >= _Data._Max僵直数值)
        {
            _Data._Curr僵直数值 = 0;
            _Data._Max僵直数值 += _Data._僵直数值增长;
            ChangeState(StateType_Enemy_LangGongShou.受击);
        }
    }


    private void OnDestroy()
    {
        F_删除血条();
    }

    /// <summary>
    /// The null check and reset make repeated calls harmless, including the one from OnDestroy
    /// after an earlier call.
    /// </summary>
    public void F_删除血条()
    {
        if (_UI_HP != null)
        {
            GameObject.Destroy(_UI_HP.gameObject);
            _UI_HP = null;
        }
    }


    #region 地图类 

    /// <summary>
    /// LateUpdate runs after every Update, so the bar is placed at _Tsf_HP after this frame's
    /// movement.
    /// </summary>
    private void LateUpdate()
    {
        if (_UI_HP != null)
        {
            _UI_HP.F_SetPos(_Tsf_HP.position);
        }
    }
    #endregion
}
