/*
 * The idle and run state that actions return to. Each frame it moves the player at speed 10, plays
 * 跑步 or 站立, then routes the first matching key press to an action override. Most overrides switch
 * state directly. The light attack instead goes to the state held in _Mono._State_攻击连段_判定, which
 * 轻棍1 and 轻棍2 set to their next hit. F_定身术 needs the tutorial flag and the readiness flag, then
 * targets the nearest enemy collider in range.
 */
using UnityEngine;


public class PlayerState_正常移动 : PlayerStateBase
{

    public override void OnEnter()
    {
        _Timer = 0.3f;

    }
    public override void OnExit()
    {

    }
    public override void OnUpdate()
    {
        //普通移动

        if (_Mono.F_PlayerMove(10, true))
        {
            _Mono._Ani.Play("跑步");
        }
        else
        {
            _Mono._Ani.Play("站立");
        }


        // The keys form one else-if chain, so at most one action fires per frame, in this order of
        // priority.
        if (Input.GetKeyDown(PlayerController._Key_跳跃))
        {
            F_跳跃();
        }
        //按下J轻攻击按下
        else if (Input.GetKeyDown(PlayerController._Key_轻棍))
        {
            F_轻攻击();
        }
        //翻滚
        else if (Input.GetKeyDown(PlayerController._Key_翻滚))
        {
            F_翻滚();
        }
        //重攻击
        else if (Input.GetKeyDown(PlayerController._Key_重棍))
        {
            F_重攻击Down();
        }

        else if (Input.GetKeyDown(PlayerController._Key_棍花))
        {
            F_棍花Down();
        }
        else if (Input.GetKeyDown(PlayerController._Key_饮酒))
        {
            F_喝酒();
        }
        else if (Input.GetKeyDown(PlayerController._Key_定身))
        {
            F_定身术();
        }
    }

    public override void F_喝酒()
    {
        // Drinking needs _Curr酒 above zero. Otherwise the press does nothing.
        if (_Mono._Curr酒 > 0)
        {
            _Mono.ChangeState(StateType_Player.喝酒);
        }
    }

    public override void F_棍花Down()
    {
        _Mono.ChangeState(StateType_Player.棍花);
    }

    public override void F_棍花Up()
    {

    }

    public override void F_跳跃()
    {
        _Mono.ChangeState(StateType_Player.跳跃);
    }

    public override void F_轻攻击()
    {
        // This uses the state value last stored on _Mono rather than a fixed one. 轻棍1 stores 轻棍2
        // and 轻棍2 stores 轻棍3, so pressing light soon after a hit continues the combo.
        _Mono.ChangeToState(_Mono._State_攻击连段_判定);
    }

    public override void F_重攻击Down()
    {
        //重攻击进行蓄力

        _Mono.ChangeState(StateType_Player.蓄力);
    }

    public override void F_重攻击Up()
    {

    }
    public override void F_翻滚()
    {
        _Mono.ChangeState(StateType_Player.翻滚);
    }

    public override void F_定身术()
    {
        // Without the tutorial flag in saved player data, the key does nothing and nothing is
        // logged.
        if(!MyDataManager.Instance._PlayerData._教程_定身术教程)
        {
            return;
        }


        if (_Mono._isOk_定身术)
        {
            // Uses the same 30 by 12 Enemy-layer box and nearest-collider scan as
            // PlayerState_完美闪避.F_定身术. On a tie the earlier collider is kept.
            Collider2D[] collider2Ds = Physics2D.OverlapBoxAll(_Mono.transform.position, new Vector2(30, 12), 0, LayerMask.GetMask("Enemy"));

            if (collider2Ds.Length != 0)
            {
                //找最近的目标
                Vector2 pos = _Mono.transform.position;
                Collider2D shor = collider2Ds[0];
                float dis = Vector2.Distance(pos, shor.transform.position);
                for (int i = 1; i < collider2Ds.Length; i++)
                {
                    float 距离 = Vector2.Distance(pos, collider2Ds[i].transform.position);
                    if (距离 < dis)
                    {
                        dis = 距离;
                        shor = collider2Ds[i];
                    }
                }



                // A null result from GetComponentInParent still enters 定身术. That state's OnExit
                // then skips the freeze through the ?. call.
                _Mono._定身目标 = shor.GetComponentInParent<I定身术>();

                _Mono.ChangeState(StateType_Player.定身术);


                // Logs the chosen collider's name at error level after the state change has been
                // requested.
                UnityEngine.Debug.LogError(shor.name);
            }
            else
            {
                UnityEngine.Debug.LogError("范围内无目标");
            }


        }
        else
        {
            UnityEngine.Debug.LogError("定身术在冷却");
        }
    }
}
