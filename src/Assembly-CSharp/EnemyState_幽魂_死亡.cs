/*
 * Death state. OnEnter marks the owner dead, reports the defeat by _EnemyName to MyDataManager,
 * grants experience, and starts a coroutine that plays out the death.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyState_幽魂_死亡 : EnemyStateBase_幽魂
{
    public override void OnEnter()
    {
        _Mono._Is死亡 = true;
        MyDataManager.Instance.F_击败Boss(_Mono._EnemyName);
        _Mono.F_死亡_给玩家经验();
        _Mono.StartCoroutine(Cor_死亡());
    }

    /// <summary>
    /// Sequence: disable the collider and remove the HP bar, then knock back horizontally at speed
    /// 10 for 0.5 s. Play 死亡, wait 2.5 s, and fade the model and shadow over 2 s. Destroy after
    /// another 2.5 s, about 5.5 s in total.
    /// </summary>
    private IEnumerator Cor_死亡()
    {
        // Stops any tweens still running on the model before the death sequence starts its own
        // fade.
        _Mono._SR_Model.DOKill();

        _Mono._Co2D_自身碰撞器.enabled = false;

        _Mono.F_删除血条();

        _Mono._Ani.Play("受击");
        _Mono._Rb2D.velocity = 10 * new Vector2(_Mono.transform.position.x - _Mono._BeAttack_Pos.x, 0).normalized;
        _Mono.transform.localScale = new Vector3((_Mono._BeAttack_Pos.x < _Mono.transform.position.x) ? 1 : -1, 1, 1);

        yield return new WaitForSeconds(.5f);
        _Mono._Rb2D.velocity = Vector2.zero;

        _Mono._Ani.Play("死亡");
        yield return new WaitForSeconds(2.5f);
        _Mono._SR_Model.DOFade(0, 2);
        _Mono._SR_影子.DOFade(0, 2);
        yield return new WaitForSeconds(2.5f);
        GameObject.Destroy(_Mono.gameObject);
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
    }
}
