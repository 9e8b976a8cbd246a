/*
 * Death state for LangJianKe. Entering it marks the enemy dead and starts a coroutine that
 * disables the collider, removes the HP bar, plays the death sound and knocks the enemy away from
 * the last hit. The coroutine then lays the enemy down, fades the sprite and shadow, and destroys
 * the object about 5.5 s after entry.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
/// <summary>
/// 狼剑客 死亡状态
/// </summary>
public class EnemyState_LangJianKe_死亡 : EnemyStateBase_LangJianKe
{
    public override void OnEnter()
    {
        _Mono._Is死亡 = true;
        _Mono.StartCoroutine(Cor_死亡());
    }

    /// <summary>
    /// 死亡协程
    /// </summary>
    /// <returns></returns>
    IEnumerator Cor_死亡()
    {
        // Stops running tweens on the sprite, such as a wall-reset fade, so they cannot work
        // against the fade below.
        _Mono._SR_Model.DOKill();
        _Mono._Co2D_自身碰撞器.enabled = false;
        _Mono.F_删除血条();
        _Mono._Ani.Play("死亡前跳跃");
        // The push is horizontal only. An attacker to the right gives direction -1, so the speed
        // is 18 to the left; equal x normalizes to a zero vector.
        _Mono._Rb2D.velocity = 18f * new Vector2(_Mono.transform.position.x - _Mono._BeAttack_Pos.x, 0).normalized;
        _Mono.transform.localScale = new Vector3(_Mono._BeAttack_Pos.x > _Mono.transform.position.x ? 1 : -1, 1, 1);
        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_小妖死亡);

        yield return new WaitForSeconds(0.5f);
        _Mono._Rb2D.velocity = Vector2.zero;
        _Mono._Ani.Play("倒地");

        yield return new WaitForSeconds(2.5f);
        _Mono._SR_Model.DOFade(0f, 2f);
        _Mono._SR_影子.DOFade(0f, 2f);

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
