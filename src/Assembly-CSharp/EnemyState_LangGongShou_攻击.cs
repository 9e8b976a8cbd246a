/*
 * Ranged attack state. OnEnter plays the attack animation, sets _Timer to that clip's length from
 * _Dict_Anis_name_time, and starts a coroutine on the owner that stops the enemy and fires arrows
 * at the player. The coroutine fires either a three-arrow volley, with 50% chance when its
 * 6-second cooldown allows, or a single arrow. Its waits pause while _Is被定 is set. OnUpdate keeps
 * facing the player and switches to 追击 when the timer runs out. OnExit stops the coroutine, so
 * leaving the state cancels any shots not yet fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static C_敌人AI_Base<StateType_Enemy_LangGongShou, EnemyStateBase_LangGongShou>;

public class EnemyState_LangGongShou_攻击 : EnemyStateBase_LangGongShou
{
    public override void OnEnter()
    {
        _Mono._Ani.Play("攻击");
        _Timer = _Mono._Dict_Anis_name_time["攻击"];
        _Cor_攻击控制 = _Mono.StartCoroutine(Cor_攻击控制());
    }

    private Coroutine _Cor_攻击控制;
    public override void OnExit()
    {
        if(_Cor_攻击控制 != null)
        {
            _Mono.StopCoroutine(_Cor_攻击控制);
            _Cor_攻击控制 = null;
        }
    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        _Mono.transform.localScale = new Vector3((_Mono._Tsf_玩家.position.x > _Mono.transform.position.x) ? 1 : -1, 1, 1);

        if (_Timer <= 0)
        {
            _Mono.ChangeState(StateType_Enemy_LangGongShou.追击);
        }
    }


    /// <summary>
    /// Keeps its value across entries because Start creates each state object once and reuses it. A
    /// volley clears the flag and Cor_三连CD restores it.
    /// </summary>
    private bool _Can三连 = true;

    private void F_三连CD()
    {
        _Can三连 = true;
    }

    private IEnumerator Cor_三连CD()
    {
        yield return new WaitForSeconds(6);
        F_三连CD();
    }

    private IEnumerator Cor_攻击控制()
    {
        _Mono._Rb2D.velocity = Vector2.zero;
        float time;
        if( _Can三连 && Random.value < 0.5)
        {
            time = 0;
            _Can三连 = false;
            // Started on the owner and not stored, so OnExit does not stop it and the cooldown
            // still ends 6 seconds later even if the state is left.
            _Mono.StartCoroutine(Cor_三连CD());
            // Only unfrozen frame time counts, so a freeze lengthens the wind-up. The volley fires
            // at 0.6, 0.72 and 0.84 seconds of unfrozen time.
            while (time < 0.6f)
            {
                if (!_Mono._Is被定)
                {
                    time += Time.deltaTime;
                }
                yield return null;
            }
            F_发射弓箭();


            time = 0;
            while (time < 0.12f)
            {
                if (!_Mono._Is被定)
                {
                    time += Time.deltaTime;
                }
                yield return null;
            }
            F_发射弓箭();

            time = 0;
            while (time < 0.12f)
            {
                if (!_Mono._Is被定)
                {
                    time += Time.deltaTime;
                }
                yield return null;
            }
            F_发射弓箭();
        }
        else
        {
            // A single shot fires after 0.7 seconds of unfrozen time.
            time = 0;
            while (time < 0.7f)
            {
                if (!_Mono._Is被定)
                {
                    time += Time.deltaTime;
                }
                yield return null;
            }
            F_发射弓箭();
        }
    }


    private void F_发射弓箭()
    {

        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_弓狼射箭);
        // Aims at the player's position at the moment of firing, so each arrow in a volley can
        // take its own direction. Damage is the owner's _Data._Atk.
        GameObject.Instantiate(_Mono._弓箭Prefab, _Mono.transform.position, Quaternion.identity).
            F_Init((_Mono._Tsf_玩家.position - _Mono.transform.position).normalized, _Mono._Data._Atk);
    }

}
