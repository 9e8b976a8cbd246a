/*
 * Base for XiaoGuaGua states: Init stores the owning enemy in _Mono and returns this, so a state
 * can be built and registered in one expression; the lifecycle hooks default to doing nothing.
 */
using UnityEngine;

public abstract class EnemyStateBase_XiaoGuaGua : IState
{
    public C_敌人AI_XiaoGuaGua _Mono;

    /// <summary>
    /// 计时器
    /// </summary>
    public float _Timer;

    /// <summary>
    /// 将怪物注入状态机
    /// </summary>
    /// <param name="EnemyMono"></param>
    public virtual EnemyStateBase_XiaoGuaGua Init(C_敌人AI_XiaoGuaGua EnemyMono)
    {
        _Mono = EnemyMono;
        return this;
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnUpdate()
    {
    }
}
