/*
 * A charge state with the 蓄力 coefficients. While it runs, the player moves at speed 6, 气力 drains
 * per second, and _Curr蓄力 grows per second unless 豆子 is already 3. Releasing 重棍 or running out of
 * 气力 marks the release, which enters 释放蓄力 once the 0.4 s minimum has passed; releasing the roll
 * key cancels into 翻滚. OnExit moves the 豆子 into _释放豆子 and clears the charge, unless _能保留豆子 was set
 * during the state.
 */
using UnityEngine;

public class PlayerState_蓄力 : PlayerStateBase
{
    public PlayerState_蓄力()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._蓄力;
    }

    private bool _Is释放蓄力;

    public override void OnEnter()
    {
        _Mono._GO_蓄力特效.SetActive(true);
        _Is释放蓄力 = false;

        _Timer = 0.4f;

        // This is reset on each entry, so 豆子 are kept only if something sets the flag before exit.
        _Mono._能保留豆子 = false;

        //绑定事件
        _Mono._On_Curr豆子_Change += F_豆子变化时;

    }

    /// <summary>
    /// It is subscribed only while in this state, and plays the add sound for any new value other
    /// than zero.
    /// </summary>
    public void F_豆子变化时(int val)
    {
        if (val != 0)
        {
            AudioManager.Instance.F_Play_SFX(_Mono._AudioC_蓄力加豆子时);
        }
    }

    public override void OnExit()
    {
        //解除事件
        _Mono._On_Curr豆子_Change -= F_豆子变化时;

        _Mono._GO_蓄力特效.SetActive(false);

        // E.g. leaving with 2 豆子 and _能保留豆子 false sets _释放豆子 to 2 and both 豆子 and 蓄力 to 0. This
        // happens on a roll exit too.
        if (_Mono._能保留豆子 == false)
        {
            _Mono._释放豆子 = _Mono._Curr豆子;
            _Mono._Curr豆子 = 0;
            _Mono._Curr蓄力 = 0;
        }
    }

    public override void OnUpdate()
    {
        if (_Mono.F_PlayerMove(6, true))
        {
            _Mono._Ani.Play("跑步");
        }
        else
        {
            _Mono._Ani.Play("站立");
        }


        _Timer -= Time.deltaTime;


        // The release check runs before this frame's key checks, so a release noted now takes
        // effect next frame at the earliest.
        if (_Is释放蓄力 && _Timer <= 0)
        {
            _Mono.ChangeToState(StateType_Player.释放蓄力);
        }

        if (Input.GetKeyUp(PlayerController._Key_重棍))
        {
            _Is释放蓄力 = true;
        }
        else if (Input.GetKeyUp(PlayerController._Key_翻滚))
        {
            // The roll fires when the key goes up, not when it goes down.
            F_翻滚();
        }

        _Mono._Curr气力 -= _Data_Player招式_系数._气力消耗 * Time.deltaTime;
        if (_Mono._Curr气力 <= 0)
        {
            _Is释放蓄力 = true;
        }

        if (_Mono._Curr豆子 != 3)
        {
            // The growth rate per second is the coefficient plus _蓄力额外速度.
            _Mono._Curr蓄力 += (_Data_Player招式_系数._棍势值 + _Mono._蓄力额外速度) * Time.deltaTime;
        }
    }

    public override void F_重攻击Up()
    {
        _Is释放蓄力 = true;
    }

    public override void F_翻滚()
    {
        _Mono._GO_蓄力特效.SetActive(false);
        _Mono.ChangeState(StateType_Player.翻滚);
    }
}
