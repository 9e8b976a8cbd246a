/*
 * Base for this enemy's states. Init binds the owning component and returns this, so a state can
 * be created and bound in one expression. The three hooks default to doing nothing.
 */
using UnityEngine;

public abstract class EnemyStateBase_LangGongShou : IState
{
    public C_敌人AI_LangGongShou _Mono;
    public float _Timer;

    public virtual EnemyStateBase_LangGongShou Init(C_敌人AI_LangGongShou EnemyMono)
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
