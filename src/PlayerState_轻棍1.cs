/*
 * The first hit of the light combo, using the 轻击_1 coefficients, with the 轻击_0 set as a fallback
 * when 气力 is too low. Entry lunges with a facing impulse of 30, sets knockback 6, and records 轻棍2
 * on _Mono as the next combo step, with a window 0.5 s longer than the clip. During the clip a
 * light press queues 轻棍2, a heavy press queues 破棍式 if a 豆子 is left, and a roll press leaves at
 * once. When the timer ends the queued state is entered, else 正常移动.
 */
using UnityEngine;

public class PlayerState_轻棍1 : PlayerStateBase
{
    public PlayerState_轻棍1()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._轻击_1;
        _力竭系数 = MyDataManager.Instance._Data_玩家招式._轻击_0;
    }

    /// <summary>
    /// These coefficients go to the hit callback in place of the normal ones when 气力 is below this
    /// move's cost.
    /// </summary>
    private ItemSO_Data_Player招式_系数 _力竭系数;
    public override void OnEnter()
    {
        _Mono._Ani.Play("轻攻击1");

        _Mono._Rb2D.velocity = Vector2.zero;

        _Mono.F_玩家转向(Input.GetAxisRaw("Horizontal"));

        _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 30, 0), ForceMode2D.Impulse);

        _Timer = _Mono._Dict_AniName_time["轻攻击1"];
        _NextState = StateType_Player.正常移动;

        // These two _Mono fields let the light key in 正常移动 continue the combo. E.g. a 0.4 s clip
        // gives a 0.9 s window value.
        _Mono._State_攻击连段_判定Timer = _Timer + 0.5f;
        _Mono._State_攻击连段_判定 = StateType_Player.轻棍2;

        _Mono._C_攻击判断._击退力度 = 6;



        //气力消耗招式
        if (_Mono._Curr气力< _Data_Player招式_系数._气力消耗)
        {
            // With 气力 below the cost, e.g. 3 against 5, the hit uses the 轻击_0 values and the 力竭
            // sound plays. This method does not deduct 气力 itself.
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
        _Mono._C_攻击判断._攻击命中回调 -= F_攻击命中回调;
    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            // Entering 破棍式 spends one 豆子 after the switch. F_重攻击Down queued it only when one was
            // held at the time of the press.
            if (_NextState == StateType_Player.破棍式)
            {
                _Mono.ChangeToState(StateType_Player.破棍式);
                _Mono._Curr豆子--;
            }
            else if (_NextState == StateType_Player.轻棍2)
            {
                _Mono.ChangeToState(StateType_Player.轻棍2);
            }
            else
            {
                _Mono.ChangeState(StateType_Player.正常移动);
            }

        }

        // A later press overrides an earlier one, so pressing light after heavy replaces a queued
        // 破棍式.
        if (Input.GetKeyDown(PlayerController._Key_轻棍))
        {
            F_轻攻击();
        }
        else if (Input.GetKeyDown(PlayerController._Key_重棍))
        {
            F_重攻击Down();
        }
        else if (Input.GetKeyDown(PlayerController._Key_翻滚))
        {
            F_翻滚();
        }
    }

    public override void F_轻攻击()
    {
        _NextState = StateType_Player.轻棍2;
    }
    public override void F_重攻击Down()
    {
        if (_Mono._Curr豆子 >= 1)
        {
            _NextState = StateType_Player.破棍式;
        }
    }
    public override void F_翻滚()
    {
        // A roll is not queued; it leaves the attack at once, and OnExit removes the hit callback.
        _Mono.ChangeState(StateType_Player.翻滚);
    }
}
