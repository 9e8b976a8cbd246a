/*
 * Idle state for LangJianKe: it stands still for a random 0.3–2.8 s and then wanders via 散步. It
 * switches to 追击 on the first frame _Is追击中 is set.
 */
using UnityEngine;
/// <summary>
/// 狼剑客 站立状态
/// </summary>
public class EnemyState_LangJianKe_站立 : EnemyStateBase_LangJianKe
{
    public override void OnEnter()
    {
        _Mono._Ani.Play("空手站立");
        _Mono._Rb2D.velocity = Vector2.zero;
        _Timer = 0.3f + Random.value * 2.5f;
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Mono._Is追击中)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.追击);
            return;
        }
        if (_Timer <= 0)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.散步);
        }
    }


}
