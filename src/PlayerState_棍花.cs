/*
 * A held spin state. While its key stays down, the player moves at speed 4 with a moving or
 * standing spin clip, is immune to ranged hits and loses 气力 at the 棍势值 rate per second. Releasing
 * the key, or dropping to 2 气力 or below, returns to 正常移动.
 */
using UnityEngine;


public class PlayerState_棍花 : PlayerStateBase
{
    public PlayerState_棍花()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._棍花;
    }
    public override void OnEnter()
    {
        F_创建攻击命中回调();

        _Mono._Is免疫远程 = true;
    }
    public override void OnExit()
    {
        _Mono._Is免疫远程 = false;
        // Removes the hit callback that F_创建攻击命中回调 registered in OnEnter.
        _Mono._C_攻击判断._攻击命中回调 -= F_攻击命中回调;
    }

    public override void OnUpdate()
    {
        if (_Mono.F_PlayerMove(4, true))
        {
            _Mono._Ani.Play("移动棍花");
        }
        else
        {
            _Mono._Ani.Play("棍花");
        }


        // The drain is per second through deltaTime, e.g. a 棍势值 of 10 at 60 fps removes about
        // 0.167 per frame.
        _Mono._Curr气力 -= _Data_Player招式_系数._棍势值 * Time.deltaTime;

        if (_Mono._Curr气力 <= 2)//保留一点气力，可能会穿帮
        {
            _Mono.ChangeState(StateType_Player.正常移动);
        }

        if (Input.GetKeyUp(PlayerController._Key_棍花))
        {
            F_棍花Up();
        }
    }
    public override void F_棍花Up()
    {
        _Mono.ChangeState(StateType_Player.正常移动);
    }
}
