/*
 * Third light attack state. On entry it plays its animation, turns the player to the held
 * direction, lunges with an impulse of 40, and sets the timer to the animation length with normal
 * movement as the next state. When stamina is below the move's cost, the exhausted coefficient set
 * and sound are used instead. A roll press cancels straight into the roll state.
 */
using UnityEngine;

public class PlayerState_轻棍3 : PlayerStateBase
{
    private ItemSO_Data_Player招式_系数 _力竭系数;

    public PlayerState_轻棍3()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._轻击_3;
        // The light attack 0 coefficients are the fallback used when stamina is short.
        _力竭系数 = MyDataManager.Instance._Data_玩家招式._轻击_0;
    }

    public override void OnEnter()
    {
        _Mono._Ani.Play("轻攻击3");
        _Mono._Rb2D.velocity = Vector2.zero;
        // Velocity is zeroed first so the lunge distance does not depend on earlier movement.
        _Mono.F_玩家转向(Input.GetAxisRaw("Horizontal"));
        _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 40, 0), ForceMode2D.Impulse);
        _Timer = _Mono._Dict_AniName_time["轻攻击3"];
        _NextState = StateType_Player.正常移动;
        _Mono._C_攻击判断._击退力度 = 12;

        // Stamina is only compared here, not spent.
        if (_Mono._Curr气力 < _Data_Player招式_系数._气力消耗)
        {
            F_创建攻击命中回调(_力竭系数);
            AudioManager.Instance.F_Play_SFX(_Mono._AudioC_力竭);
        }
        else
        {
            F_创建攻击命中回调();
        }
    }

    public override void OnExit()
    {
        // Removes this state's hit handler from the shared attack judge so it stops reacting to
        // hits after the state ends.
        _Mono._C_攻击判断._攻击命中回调 -= F_攻击命中回调;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (Input.GetKeyDown(PlayerController._Key_翻滚))
        {
            F_翻滚();
        }
    }

    public override void F_翻滚()
    {
        _Mono.ChangeState(StateType_Player.翻滚);
    }
}
