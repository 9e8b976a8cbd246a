/*
 * A rest state that stops the player and plays 打坐. It ignores input for 1.35 s, then returns to
 * 正常移动 while any key is held.
 */
using UnityEngine;


public class PlayerState_打坐 : PlayerStateBase
{

    private bool _canExit;
    public override void OnEnter()
    {
        _Mono._Rb2D.velocity = Vector2.zero;

        _Mono._Ani.Play("打坐");

        _Timer = 1.35f;
        _canExit = false;
    }
    public override void OnExit()
    {

    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            // Input.anyKey is true on every frame a key is held, not only on the frame it goes
            // down.
            if (Input.anyKey)
            {
                _Mono.ChangeState(StateType_Player.正常移动);
            }

        }

    }
}
