/*
 * Charged heavy attack release state. On entry it picks one of four coefficient sets by the
 * released bead count, plays the charge attack animation, and starts a coroutine on the player
 * that pushes it forward in three impulses. Hits shake the screen harder the more beads were
 * released. Exit clears the release flag, hides the charge effect, unhooks the hit handler and
 * stops the push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerState_释放蓄力 : PlayerStateBase
{
    /// <summary>
    /// Handle of the forward-push coroutine, which runs on the player component; it is cleared on
    /// exit.
    /// </summary>
    private Coroutine _Cor_动作中向前力;
    ItemSO_Data_Player招式_系数 _Data_Player招式_系数_0;
    ItemSO_Data_Player招式_系数 _Data_Player招式_系数_1;
    ItemSO_Data_Player招式_系数 _Data_Player招式_系数_2;
    ItemSO_Data_Player招式_系数 _Data_Player招式_系数_3;

    public PlayerState_释放蓄力()
    {
        _Data_Player招式_系数_0 = MyDataManager.Instance._Data_玩家招式._重击_劈棍_0;
        _Data_Player招式_系数_1 = MyDataManager.Instance._Data_玩家招式._重击_劈棍_1;
        _Data_Player招式_系数_2 = MyDataManager.Instance._Data_玩家招式._重击_劈棍_2;
        _Data_Player招式_系数_3 = MyDataManager.Instance._Data_玩家招式._重击_劈棍_3;
    }

    public override void OnEnter()
    {
        // Stops a leftover push from an earlier entry so two pushes never overlap.
        if (_Cor_动作中向前力 != null)
        {
            _Mono.StopCoroutine(_Cor_动作中向前力);
        }

        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_蓄力时);
        _Cor_动作中向前力 = _Mono.StartCoroutine(Cor_动作中向前力());
        _Mono._Ani.Play("蓄力攻击");
        _Timer = _Mono._Dict_AniName_time["蓄力攻击"];
        _NextState = StateType_Player.正常移动;
        // The release flag stays set on the player for the whole state and is cleared in OnExit.
        _Mono._释放蓄力状态 = true;
        _Mono._C_攻击判断._击退力度 = 15;
        // Bead counts 1 to 3 pick the matching set; any other value, including 0, falls back to
        // set 0.
        if (_Mono._释放豆子 == 1)
        {
            _Data_Player招式_系数 = _Data_Player招式_系数_1;
        }
        else if (_Mono._释放豆子 == 2)
        {
            _Data_Player招式_系数 = _Data_Player招式_系数_2;
        }
        else if (_Mono._释放豆子 == 3)
        {
            _Data_Player招式_系数 = _Data_Player招式_系数_3;
        }
        else
        {
            _Data_Player招式_系数 = _Data_Player招式_系数_0;
        }
        F_创建攻击命中回调();
    }

    public override void F_攻击命中回调()
    {
        // Example: with 2 beads the shake gets 0.8, 0.1 and 14; counts outside 1 to 3 use the
        // weakest 0.6, 0.06 and 12.
        if (_Mono._释放豆子 == 1)
        {
            GameSceneController.F_屏幕震动(0.7f, 0.08f, 13);
        }
        else if (_Mono._释放豆子 == 2)
        {
            GameSceneController.F_屏幕震动(0.8f, 0.1f, 14);
        }
        else if (_Mono._释放豆子 == 3)
        {
            GameSceneController.F_屏幕震动(0.9f, 0.12f, 15);
        }
        else
        {
            GameSceneController.F_屏幕震动(0.6f, 0.06f, 12);
        }
    }

    public override void OnExit()
    {
        _Mono._C_攻击判断._攻击命中回调 -= F_攻击命中回调;
        _Mono._释放蓄力状态 = false;
        _Mono._GO_蓄力特效.SetActive(false);
        if (_Cor_动作中向前力 != null)
        {
            _Mono.StopCoroutine(_Cor_动作中向前力);
            _Cor_动作中向前力 = null;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Pushes at 0, 0.4 and 0.75 seconds with impulses of 60, 40 and 80 toward the facing side;
    /// facing is read again at each step, and only the first push resets velocity.
    /// </summary>
    IEnumerator Cor_动作中向前力()
    {
        _Mono._Rb2D.velocity = Vector2.zero;
        {
            _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 60, 0), ForceMode2D.Impulse);
        }
        yield return new WaitForSeconds(0.4f);
        {
            _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 40, 0), ForceMode2D.Impulse);
        }
        yield return new WaitForSeconds(0.35f);
        {
            _Mono._Rb2D.AddForce(new Vector2((_Mono._朝向右边 ? 1 : -1) * 80, 0), ForceMode2D.Impulse);
        }
    }
}
