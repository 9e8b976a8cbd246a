/*
 * Drinking state: stops movement, takes one 酒 and heals _葫芦_恢复 times max 生命 through the clamping
 * setters (200 × 0.3 heals 60), then sets a 0.6 timer toward 正常移动.
 */
using UnityEngine;
public class PlayerState_喝酒 : PlayerStateBase
{
    public override void OnEnter()
    {
        _Mono._Rb2D.velocity = Vector2.zero;
        _Mono._Ani.Play("喝酒");
        _Timer = 0.6f;
        _NextState = StateType_Player.正常移动;
        _Mono._Curr酒 -= 1;
        _Mono._Curr生命 += _Mono._Max生命 * _Mono._葫芦_恢复;
        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_喝药时);
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
