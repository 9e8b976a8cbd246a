/*
 * Attack state for LangJianKe: it plays 轻攻击1 for the length stored in _Dict_Anis_name_time, then
 * returns to 追击. A coroutine holds the enemy still for 0.51 s of unfrozen time, then lunges it
 * toward the side the player was on at entry. OnExit stops the coroutine, so an attack that is cut
 * short never lunges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class EnemyState_LangJianKe_攻击 : EnemyStateBase_LangJianKe
{
    Coroutine _Cor_动作中向前力;
    bool is朝向右边;
    public override void OnEnter()
    {

        // The direction is fixed at entry, so the lunge does not follow the player afterwards.
        is朝向右边 = _Mono._Tsf_玩家.position.x > _Mono.transform.position.x;

        if (_Cor_动作中向前力 != null)
            _Mono.StopCoroutine(_Cor_动作中向前力);
        _Cor_动作中向前力 = _Mono.StartCoroutine(Cor_动作中向前力());





        _Mono._Ani.Play("轻攻击1");
        _Timer = _Mono._Dict_Anis_name_time["轻攻击1"];
    }

    public override void OnExit()
    {
        if (_Cor_动作中向前力 != null)
        {
            _Mono.StopCoroutine(_Cor_动作中向前力);
            _Cor_动作中向前力 = null;
        }
    }
    IEnumerator Cor_动作中向前力()
    {
        _Mono._Rb2D.velocity = Vector2.zero;
        float time = 0;
        while (time < 0.51f)
        {
            // Time only counts while _Is被定 is false, so freezing the enemy delays the lunge by the
            // same amount.
            if (!_Mono._Is被定)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
        _Mono._Rb2D.AddForce(new Vector2(40 * (is朝向右边 ? 1 : -1), 0), ForceMode2D.Impulse);
        _Mono.transform.localScale = new Vector3((is朝向右边 ? 1 : -1), 1, 1);
    }
    public override void OnUpdate()
    {

        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.追击);
        }
    }


}
