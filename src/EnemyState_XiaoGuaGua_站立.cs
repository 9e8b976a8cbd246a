/*
 * Idle state for XiaoGuaGua: it waits a random 0.3–2.8 s before hopping via 散步. Once _Is追击中 is
 * set, it switches to 追击 after a short 0.25–0.45 s delay; this check runs first each frame.
 */
using UnityEngine;
/// <summary>
/// 小呱呱 站立状态
/// </summary>
public class EnemyState_XiaoGuaGua_站立 : EnemyStateBase_XiaoGuaGua
{
    float _MaxTimer;
    float _追击前等待时间 ;
    public override void OnEnter()
    {
        _Mono._Ani.Play("站立");
        _Mono._Rb2D.velocity = Vector2.zero;
        _MaxTimer = 0.3f + Random.value * 2.5f;
        _追击前等待时间 = Random.Range(0.25f,0.45f);
        _Timer = 0;
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        _Timer += Time.deltaTime;
        if (_Mono._Is追击中 && _Timer >= _追击前等待时间)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.追击);
            return;
        }
        if (_Timer >= _MaxTimer)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.散步);
        }
    }

    
}
