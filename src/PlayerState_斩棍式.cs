/*
 * An unhittable lunge attack with the 斩棍式 coefficients. Entry turns the player by horizontal
 * input, sets knockback 6, registers the hit callback and starts a coroutine of three forward
 * impulses. Exit unregisters the callback, stops the coroutine if it is still running and makes
 * the player hittable again. The duration is the 斩棍式 clip length from _Dict_AniName_time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PlayerState_斩棍式 : PlayerStateBase
{
    public PlayerState_斩棍式()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._斩棍式;
    }

    private Coroutine _Cor_动作中向前力;
    public override void OnEnter()
    {
        _Mono.F_玩家转向(Input.GetAxisRaw("Horizontal"));
        _Mono._Ani.Play("斩棍式");

        _Mono._可以受击 = false;

        // The coroutine is started on _Mono and its handle is kept, so OnExit can stop the
        // remaining impulses if the state ends early.
        _Cor_动作中向前力 = _Mono.StartCoroutine(Cor_动作中向前力());

        _Timer = _Mono._Dict_AniName_time["斩棍式"];
        _NextState = StateType_Player.正常移动;

        _Mono._C_攻击判断._击退力度 = 6;

        F_创建攻击命中回调();
    }
    public override void F_攻击命中回调()
    {

    }
    public override void OnExit()
    {
        _Mono._C_攻击判断._攻击命中回调 -= F_攻击命中回调;
        if (_Cor_动作中向前力 != null)
        {
            _Mono.StopCoroutine(_Cor_动作中向前力);
            _Cor_动作中向前力 = null;
        }

        _Mono._可以受击 = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    IEnumerator Cor_动作中向前力()
    {
        // The impulses are 30, then 40 after 0.3 s, then 20 after another 0.1 s. Each is signed by
        // _朝向右边 at that moment, so turning mid-lunge changes the direction of the later ones.
        _Mono._Rb2D.velocity = Vector2.zero;
        _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 30, 0), ForceMode2D.Impulse);
        yield return new WaitForSeconds(0.3f);
        _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 40, 0), ForceMode2D.Impulse);
        yield return new WaitForSeconds(0.1f);
        _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 20, 0), ForceMode2D.Impulse);
    }
}
