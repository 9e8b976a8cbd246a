/*
 * A timed dash state. On entry it zeroes drag, spawns an afterimage prefab at the player, launches
 * the body at speed 13 along _Dir or the facing, and turns _可以受击 off. OnExit restores the saved
 * drag and turns _可以受击 back on. Each frame after base.OnUpdate, the first matching key press among
 * six is routed to an action override that switches state, so the dash can be cut short by a jump,
 * a light attack, a roll, a charge, 棍花 or drinking. F_定身术 picks the nearest Enemy-layer collider
 * in a 30 by 12 box and hands its I定身术 parent to the 定身术 state.
 */
using UnityEngine;


public class PlayerState_完美闪避 : PlayerStateBase
{
    /// <summary>
    /// Drag saved on entry so OnExit can put it back after the dash has run with drag 0.
    /// </summary>
    private float _EnterDrag;
    public override void OnEnter()
    {
        _EnterDrag = _Mono._Rb2D.drag;
        // Drag is zeroed so the launch velocity set below keeps its full speed for the whole dash
        // instead of decaying.
        _Mono._Rb2D.drag = 0;

        _Mono._Rb2D.velocity = Vector2.zero;

        GameObject.Instantiate(_Mono._GO_完美闪避残影Prefab, _Mono.transform.position, Quaternion.identity);

        _Mono._Ani.Play("完美闪避");

        // With no input direction the dash is horizontal by facing, e.g. facing left gives (-13,
        // 0). With input, _Dir is scaled by 13, so its length decides the final speed.
        if (_Mono._Dir == Vector2.zero)
        {
            _Mono._Rb2D.velocity = new Vector2((_Mono._朝向右边 ? 1 : -1) * 13, 0);
        }
        else
        {
            _Mono._Rb2D.velocity = _Mono._Dir * 13;
        }
        // F_玩家转向 receives the negated horizontal velocity, the opposite sign of the dash
        // direction.
        _Mono.F_玩家转向(-_Mono._Rb2D.velocity.x);


        _Mono._可以受击 = false;

        // This class never reads the 0.3 s and 正常移动 values itself; they are left for
        // base.OnUpdate.
        _Timer = 0.3f;
        _NextState = StateType_Player.正常移动;

        // Random.value < 0.5 picks one of the two clips with equal odds.
        AudioManager.Instance.F_Play_SFX(Random.value < 0.5 ? _Mono._AudioC_完美闪避1 : _Mono._AudioC_完美闪避2);
    }
    public override void OnExit()
    {
        _Mono._Rb2D.drag = _EnterDrag;


        _Mono._可以受击 = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Only the first matching key in this else-if chain is handled per frame. Each handler
        // switches state, so other keys pressed in the same frame are ignored.
        if (Input.GetKeyDown(PlayerController._Key_跳跃))
        {
            F_跳跃();
        }
        else if (Input.GetKeyDown(PlayerController._Key_轻棍))
        {
            F_轻攻击();
        }
        else if (Input.GetKeyDown(PlayerController._Key_翻滚))
        {
            F_翻滚();
        }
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
    }

    public override void F_喝酒()
    {
        // Drinking needs at least one 酒. With zero, the press is ignored and the dash goes on.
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
        // A light attack from here starts the combo at 轻棍2, not 轻棍1.
        _Mono.ChangeState(StateType_Player.轻棍2);
    }

    public override void F_重攻击Down()
    {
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
        if (_Mono._isOk_定身术)
        {
            // The box is 30 by 12 world units, centred on the player and unrotated, and it takes
            // only colliders on the Enemy layer.
            Collider2D[] collider2Ds = Physics2D.OverlapBoxAll(_Mono.transform.position, new Vector2(30, 12), 0, LayerMask.GetMask("Enemy"));

            if (collider2Ds.Length != 0)
            {
                //找最近的目标
                Vector2 pos = _Mono.transform.position;
                // This is a linear scan for the smallest distance. On a tie the earlier collider
                // wins, since only a strictly smaller distance replaces it.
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



                // The lookup checks the collider and its parents. If none has I定身术, _定身目标 is null
                // and the 定身术 state's null-conditional call does nothing.
                _Mono._定身目标 = shor.GetComponentInParent<I定身术>();

                _Mono.ChangeState(StateType_Player.定身术);
            }
            else
            {
                // With no target or while on cooldown, the code only logs an error and the state
                // stays the same.
                UnityEngine.Debug.LogError("范围内无目标");
            }
        }
        else
        {
            UnityEngine.Debug.LogError("定身术在冷却");
        }
    }
}
