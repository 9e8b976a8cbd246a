/*
 * A jump state with the 跳跃 coefficients. The player is unhittable, 气力 is spent once, and
 * horizontal movement at speed 5 goes on each frame. A light or heavy press is buffered in a flag,
 * with a later press replacing an earlier one, and either leads to 跳跃重击 once the timer is inside a
 * window. Otherwise the jump ends in 正常移动 when the timer runs out.
 */
using UnityEngine;

public class PlayerState_跳跃 : PlayerStateBase
{
    public PlayerState_跳跃()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._跳跃;
    }
    private float _MaxTimer;

    public bool _Is继续轻攻击;
    public bool _Is继续重攻击;


    public override void OnEnter()
    {
        _Mono._可以受击 = false;
        _Mono._Ani.Play("跳跃");

        _Timer = _Mono._Dict_AniName_time["跳跃"];
        // _MaxTimer is 0.1 s below the start. E.g. a 0.8 s clip allows a follow-up while the timer
        // is between 0.7 and 0.1.
        _MaxTimer = _Timer - 0.1f;

        UnityEngine.Debug.LogError(string.Format("跳跃Timner<<{0}", _Timer));
        UnityEngine.Debug.LogError(string.Format("跳跃_MaxTimerr<<{0}", _MaxTimer));

        _Mono._Curr气力 -= _Data_Player招式_系数._气力消耗;

        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_跳跃);


        _Is继续轻攻击 = false;
        _Is继续重攻击 = false;
    }
    public override void OnExit()
    {

        _Mono._可以受击 = true;
    }

    public override void OnUpdate()
    {
        //没有改变状态进行普通移动
        _Mono.F_PlayerMove(5, false);


        _Timer -= Time.deltaTime;




        // The flags stay set once pressed, so an early press fires as soon as the window opens.
        if (Input.GetKeyDown(PlayerController._Key_轻棍))
        {
            _Is继续轻攻击 = true;
            _Is继续重攻击 = false;
        }
        else if (Input.GetKeyDown(PlayerController._Key_重棍))
        {
            _Is继续轻攻击 = false;
            _Is继续重攻击 = true;
        }


        // Both bounds are strict, so nothing fires in the first or last 0.1 s, and a clip of 0.2 s
        // or less has no window at all.
        if (_Timer > 0.1f)//活动时间
        {
            if (_Timer < _MaxTimer)
            {
                if (_Is继续轻攻击)
                {
                    F_轻攻击();
                }
                else if (_Is继续重攻击)
                {
                    F_重攻击Down();
                }
            }
        }


        if (_Timer <= 0)
        {
            _Mono.ChangeState(StateType_Player.正常移动);
        }
    }

    /// <summary>
    /// Both attack keys lead to the same 跳跃重击 state.
    /// </summary>
    public override void F_轻攻击()
    {
        _Mono.ChangeToState(StateType_Player.跳跃重击);
    }

    public override void F_重攻击Down()
    {
        _Mono.ChangeToState(StateType_Player.跳跃重击);
    }
}
