/*
 * A counter attack with the 破棍式 coefficients. It pushes the player back, opens the _可以识破 window,
 * makes the player unhittable and registers a hit callback. The callback records any hit and adds
 * a 豆子 when _成功识破 is set. A 重棍 press during the move queues 斩棍式. That state is entered when the
 * timer ends only if something was hit and a 豆子 is left to spend.
 */
using UnityEngine;

/*
 判断为击中，进行蓄力计算
 
 */

public class PlayerState_破棍式 : PlayerStateBase
{
    public PlayerState_破棍式()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._破棍式;
    }
    public override void OnEnter()
    {
        _Mono._可以识破 = true;

        _Mono._C_攻击判断._击退力度 = 14;

        _Mono._Rb2D.velocity = Vector2.zero;

        _Mono.F_玩家转向(Input.GetAxisRaw("Horizontal"));

        // The impulse of 50 goes against the facing, e.g. facing right gives (-50, 0), a step
        // back.
        _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * -50, 0), ForceMode2D.Impulse);

        _Mono._成功识破 = false;

        _Mono._可以受击 = false;



        _Mono._Ani.Play("破棍式");


        _Timer = _Mono._Dict_AniName_time["破棍式"];
        _NextState = StateType_Player.正常移动;

        _打中人 = false;

        // The knockback set earlier in this method is replaced here, so hits use 6.
        _Mono._C_攻击判断._击退力度 = 6;
        F_创建攻击命中回调();
    }
    private bool _打中人;
    public override void F_攻击命中回调()
    {
        base.F_攻击命中回调();

        _打中人 = true;
        // _成功识破 is set outside this class during the window. While it is set, each hit callback
        // adds one 豆子, so several hits can add several.
        if (_Mono._成功识破)
        {
            _Mono._Curr豆子++;
        }
    }
    public override void OnExit()
    {
        _Mono._可以识破 = false;
        _Mono._C_攻击判断._攻击命中回调 -= F_攻击命中回调;


        _Mono._可以受击 = true;
        _Mono._成功识破 = false;
    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            // All three are needed: a hit landed, 重棍 was pressed, and at least one 豆子 is held. One
            // 豆子 is spent after the switch.
            if (_打中人 && _NextState == StateType_Player.斩棍式 && _Mono._Curr豆子 >= 1)
            {
                _Mono.ChangeToState(StateType_Player.斩棍式);
                _Mono._Curr豆子--;
            }
            else
            {
                _Mono.ChangeState(StateType_Player.正常移动);
            }


        }

        // The key check runs after the timer check, so a press on the frame the timer expires
        // comes too late for that frame's decision.
        if (Input.GetKeyDown(PlayerController._Key_重棍))
        {
            F_重攻击Down();
        }

    }

    public override void F_重攻击Down()
    {
        // This only records the request; the switch waits for the timer.
        _NextState = StateType_Player.斩棍式;
    }
}
