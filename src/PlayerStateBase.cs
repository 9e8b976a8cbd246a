using UnityEngine;

public class PlayerStateBase : IState
{
    public PlayerController _Mono;
    /// <summary>
    /// Countdown in seconds: OnEnter sets it to 1, and OnUpdate lowers it by each frame's time.
    /// </summary>
    public float _Timer;
    public ItemSO_Data_Player招式_系数 _Data_Player招式_系数; // 让所有子状态都能通过基类访问到这个“招式数据”
    public StateType_Player _NextState; // 子类可以设置自己的下一个状态
    public bool _Is继续跳跃;
    public bool _Is继续翻滚;


    /// <summary>
    /// PS：注意执行顺序！
    /// </summary>
    public virtual PlayerStateBase Init(PlayerController PlayerMono)
    {
        _Mono = PlayerMono;
        return this;
    }

    public virtual void OnEnter()
    {
        _Timer = 1.0f;
        _NextState = StateType_Player.正常移动;
    }

    public virtual void OnExit()
    {

    }

    public virtual void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        // Once the timer reaches zero, the controller is asked to switch to _NextState; at 60 fps
        // that is about 60 frames after entry.
        if (_Timer <= 0.0f)
        {
            _Mono.ChangeState(_NextState);
        }
    }

    public virtual void F_创建攻击命中回调()
    {
        F_创建攻击命中回调(_Data_Player招式_系数);
    }
    /// <summary>
    /// Damage is attack times the move's coefficient (20 × 1.5 = 30), 气力 is spent, and each call
    /// adds one more hit handler.
    /// </summary>
    public virtual void F_创建攻击命中回调(ItemSO_Data_Player招式_系数 Data_Player招式_系数)
    {
        _Mono._C_攻击判断._伤害 = _Mono._攻击力 * Data_Player招式_系数._伤害系数;
        _Mono._Curr气力 -= Data_Player招式_系数._气力消耗;
        _Mono._C_攻击判断._攻击命中回调 += F_攻击命中回调;
        _Mono._C_攻击判断._僵直伤害 = Data_Player招式_系数._僵直伤害;
    }
    /// <summary>
    /// Reads the field's move data, not the overload's argument, so the 蓄力 gain always comes from
    /// _Data_Player招式_系数.
    /// </summary>
    public virtual void F_攻击命中回调()
    {
        _Mono._Curr蓄力 += _Data_Player招式_系数._棍势值;
    }
    /// <summary>
    /// These input hooks do nothing here; a state overrides only the ones it reacts to.
    /// </summary>
    public virtual void F_喝酒()
    {

    }
    public virtual void F_棍花Down()
    {

    }
    public virtual void F_棍花Up()
    {

    }
    public virtual void F_跳跃()
    {

    }
    public virtual void F_轻攻击()
    {

    }
    public virtual void F_重攻击Down()
    {

    }
    public virtual void F_重攻击Up()
    {

    }
    public virtual void F_翻滚()
    {

    }
    public virtual void F_定身术()
    {

    }
}
