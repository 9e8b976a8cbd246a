/*
 * The death sequence. Entry marks the player dead, sets GameManager._CanPlay to false, saves the
 * shadow colour and runs a coroutine. The coroutine knocks the player away from _BeAttack_Pos,
 * freezes the body after 0.5 s, fades the model and shadow over 2 s, and 1.5 s after the fade
 * starts calls GameManager.Instance.F_上香(false). OnExit stops the coroutine and the tweens, and
 * restores the body type and both colours.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PlayerState_死亡 : PlayerStateBase
{
    private Color _color_影子;
    public override void OnEnter()
    {
        _Mono._Is死亡 = true;
        GameManager._CanPlay = false;

        _color_影子 = _Mono._SR_影子.color;

        _Cor_死亡 = _Mono.StartCoroutine(Cor_死亡());
    }

    private Coroutine _Cor_死亡;
    IEnumerator Cor_死亡()
    {
        _Mono._Ani.Play("死亡前跳跃");
        // This gives a horizontal speed of 30 away from the hit point, e.g. a player at x 5 hit
        // from x 8 gets (-30, 0). If both x values are equal, normalized returns zero and the
        // player does not slide.
        _Mono._Rb2D.velocity = 30 * new Vector2(_Mono.transform.position.x - _Mono._BeAttack_Pos.x, 0).normalized;
        // The scale x is 1 when the hit came from the right and -1 otherwise.
        _Mono.transform.localScale = new Vector3(_Mono._BeAttack_Pos.x > _Mono.transform.position.x ? 1 : -1, 1, 1);
        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_死亡);


        yield return new WaitForSeconds(0.5f);
        // Static keeps the body still during the fade. OnExit sets it back to Dynamic.
        _Mono._Rb2D.bodyType = RigidbodyType2D.Static;
        _Mono._Rb2D.velocity = Vector2.zero;
        _Mono._Ani.Play("倒地");

        yield return new WaitForSeconds(1.5f);
        _Mono._SR_Model.DOFade(0, 2);
        _Mono._SR_影子.DOFade(0, 2);

        // F_上香 is called when only 1.5 s of the 2 s fade has passed.
        yield return new WaitForSeconds(1.5f);

        _Cor_死亡 = null;
        GameManager.Instance.F_上香(false);
    }

    public override void OnExit()
    {
        if (_Cor_死亡 != null)
        {
            _Mono.StopCoroutine(_Cor_死亡);
        }
        _Mono._SR_Model.DOKill();
        _Mono._SR_影子.DOKill();

        _Mono._Rb2D.bodyType = RigidbodyType2D.Dynamic;
        // The model goes back to opaque white, while the shadow gets the colour it had on entry.
        _Mono._SR_Model.color = new Color(1, 1, 1, 1);
        _Mono._SR_影子.color = _color_影子;

    }

    public override void OnUpdate()
    {

    }

}
