/*
 * Patrol state: the enemy walks past its spawn point _Mono._StartPos to 6 units on the other side.
 * It hands over to 站立 when it arrives, or as soon as the player is in view.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class EnemyState_幽魂_散步 : EnemyStateBase_幽魂
{
    private Vector2 _StartPos;

    private Vector2 _targetPos;
    public float _Distance;

    public override void OnEnter()
    {
        _Mono._Ani.Play("移动");
        _StartPos = _Mono.transform.position;

        // The target lies on the opposite side of the spawn point. Starting 2 units left of spawn
        // gives spawn+6. Starting at or right of spawn gives spawn-6.
        if (_StartPos.x < _Mono._StartPos.x)
        {
            _targetPos = _Mono._StartPos + new Vector2(6, 0);
        }
        else
        {
            _targetPos = _Mono._StartPos + new Vector2(-6, 0);
        }

        _Mono.transform.localScale = new Vector3((_targetPos.x < _StartPos.x) ? 1 : -1, 1, 1);

        _Mono._Tsf_移动目标.transform.position = _targetPos;
        _Distance = Vector2.Distance(_StartPos, _targetPos);
        _Timer = 0;
    }

    float _Speed = 1;

    public override void OnExit()
    {

    }

    public override void OnUpdate()
    {
        if (_Mono._Is视野范围内)
        {
            _Mono.ChangeState(StateType_Enemy_幽魂.站立);
            return;
        }

        // At _Speed 1, _Timer equals the distance walked, so _Timer / _Distance is the lerp
        // fraction. An 8-unit trip takes 8 seconds.
        _Timer += Time.deltaTime * _Speed;


        Vector2 pos;
        if (_Timer <= _Distance)
        {
            pos = Vector2.Lerp(_StartPos, _targetPos, _Timer / _Distance);
        }
        else
        {
            pos = _targetPos;
            _Mono.ChangeState(StateType_Enemy_幽魂.站立);
        }

        
        // MovePosition moves the body kinematically toward pos, so it slides along the line and
        // does not build up velocity.
        _Mono._Rb2D.MovePosition(pos);
    }
}
