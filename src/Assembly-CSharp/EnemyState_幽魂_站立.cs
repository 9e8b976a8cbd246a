/*
 * Idle state: stops the enemy and waits a random time, 0.4 to 0.6 s while _Is追击中 is set or 1.5 to
 * 2 s otherwise. When the timer ends it moves to 追击 or 散步, depending on that flag at that moment.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class EnemyState_幽魂_站立 : EnemyStateBase_幽魂
{
    public override void OnEnter()
    {
        _Mono._Ani.Play("站立");
        _Mono._Rb2D.velocity = Vector2.zero;

        if (_Mono._Is追击中)
        {
            _Timer = Random.Range(0.4f, 0.6f);
        }
        else
        {
            _Timer = Random.Range(1.5f, 2f);
        }
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            if (_Mono._Is追击中)
            {
                _Mono.ChangeState(StateType_Enemy_幽魂.追击);
            }
            else
            {
                _Mono.ChangeState(StateType_Enemy_幽魂.散步);
            }
        }
    }
}
