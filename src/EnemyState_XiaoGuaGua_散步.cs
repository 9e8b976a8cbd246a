/*
 * Hop state for XiaoGuaGua. On entry it picks a target inside its 活动范围, or near _StartPos when
 * there is none, and faces it. It then applies one impulse of 30 toward the target and returns to
 * 站立 after 0.3 s.
 */
using UnityEngine;

public class EnemyState_XiaoGuaGua_散步 : EnemyStateBase_XiaoGuaGua
{
    Vector2 _targetPos;
    Vector2 _StartPos;
    Vector2 _DirSpeed;
    public override void OnEnter()
    {
        _Mono._Ani.Play("跳跃");
        _StartPos = _Mono.transform.position;


        if (_Mono._C_活动范围 != null)
        {
            _targetPos = _Mono._C_活动范围.F_得到范围内随机点();
        }
        else
        {
            // A circle of radius 4 squashed to a quarter vertically gives x within ±4 and y within
            // ±1.
            Vector2 randomPos = Random.insideUnitCircle * 4;
            randomPos.y /= 4;
            _targetPos = _Mono._StartPos + randomPos;
        }


        _Mono.transform.localScale = new Vector3(_targetPos.x > _StartPos.x ? 1 : -1, 1, 1);
        _Timer = 0.3f;
        _DirSpeed = (_targetPos - _StartPos).normalized;
        _Mono._Rb2D.AddForce(_DirSpeed*30f, ForceMode2D.Impulse);
        _Mono._Tsf_移动目标.transform.position = _targetPos;
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer < 0)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.站立);
        }
    }


}
