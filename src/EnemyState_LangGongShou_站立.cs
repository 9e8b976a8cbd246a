/*
 * Idle state for LangGongShou: it stops movement and faces the last hit position. Each frame it
 * switches to 追击 once _Is追击中 is set; otherwise, after 0.3 s, it re-enters 站立, which replays the
 * animation and restarts the timer.
 */
using UnityEngine;
/// <summary>
/// 狼拱兽 闲置状态
/// </summary>
public class EnemyState_LangGongShou_站立 : EnemyStateBase_LangGongShou
{
    public override void OnEnter()
    {
        _Mono._Ani.Play("站立");
        _Mono._Rb2D.velocity = Vector2.zero;
        _Mono.transform.localScale = new Vector3(_Mono._BeAttack_Pos.x > _Mono.transform.position.x ? 1 : -1, 1, 1);
        _Timer = 0.3f;
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {

        _Timer -= Time.deltaTime;
        if (_Mono._Is追击中)
        {
            _Mono.ChangeState(StateType_Enemy_LangGongShou.追击);
            return;
        }
        if (_Timer <= 0)
        {
            _Mono.ChangeState(StateType_Enemy_LangGongShou.站立);
        }
    }


}
