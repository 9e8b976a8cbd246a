/*
 * A dodge roll with the 闪避 coefficients. It spends 气力 once, zeroes drag and launches at speed 13
 * like the dash, stops collisions between layers 6 and 3, and makes the player unhittable. _触发完美闪避
 * stays true for the first 0.175 s. OnExit restores drag and layer collisions and clears both
 * flags, while the 0.315 s timer and 正常移动 are left for base.OnUpdate.
 */
using UnityEngine;

public class PlayerState_翻滚 : PlayerStateBase
{
    public PlayerState_翻滚()
    {
        _Data_Player招式_系数 = MyDataManager.Instance._Data_玩家招式._闪避;
    }

    private float _EnterDrag;
    private float _完美闪避触发时间timer;
    private float _完美闪避触发时间 = 0.175f;
    public override void OnEnter()
    {
        _EnterDrag = _Mono._Rb2D.drag;

        _Mono._Rb2D.drag = 0;
        _Mono._Rb2D.velocity = Vector2.zero;

        //ani状态
        _Mono._Ani.Play("翻滚");

        if (_Mono._Dir == Vector2.zero)
        {
            _Mono._Rb2D.velocity = new Vector2((_Mono._朝向右边 ? 1 : -1) * 13, 0);
        }
        else
        {
            _Mono._Rb2D.velocity = _Mono._Dir * 13;
        }


        _Mono._触发完美闪避 = true;
        _Mono._可以受击 = false;

        _完美闪避触发时间timer = _完美闪避触发时间;

        AudioManager.Instance.F_Play_SFX(_Mono._AudioC_跳跃);

        _Timer = 0.315f;
        _NextState = StateType_Player.正常移动;



        // The cost is taken once on entry, with no check that enough 气力 is left.
        _Mono._Curr气力 -= _Data_Player招式_系数._气力消耗;



        // IgnoreLayerCollision is a global physics setting, not a per-object one. It affects every
        // object on these layers until OnExit turns it back.
        Physics2D.IgnoreLayerCollision(6, 3, true);
    }
    public override void OnExit()
    {
        Physics2D.IgnoreLayerCollision(6, 3, false);
        _Mono._Rb2D.drag = _EnterDrag;

        _Mono._触发完美闪避 = false;
        _Mono._可以受击 = true;

    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        // The perfect-dodge window closes after 0.175 s, e.g. at 60 fps on the 11th frame.
        _完美闪避触发时间timer -= Time.deltaTime;
        if (_完美闪避触发时间timer <= 0)
        {
            if (_Mono._触发完美闪避)
            {
                _Mono._触发完美闪避 = false;
            }

        }
    }

}
