/*
 * Base for LangJianKe states: Init stores the owning enemy in _Mono and returns this for
 * one-expression registration; _Timer holds per-state time and the lifecycle hooks are empty by
 * default.
 */
using UnityEngine;
public abstract class EnemyStateBase_LangJianKe : IState
{
    public C_敌人AI_LangJianKe _Mono;

    /// <summary>
    /// 计时器
    /// </summary>
    public float _Timer;



    /// <summary>
    /// 将怪物注入状态机
    /// </summary>
    /// <param name="EnemyMono"></param>
    public virtual EnemyStateBase_LangJianKe Init(C_敌人AI_LangJianKe EnemyMono)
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
