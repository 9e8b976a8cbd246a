/*
 * Wander state for LangJianKe: it walks at speed 1 toward a random point in its 活动范围, or near
 * _StartPos when there is none. It switches to 追击 as soon as _Is追击中 is set and returns to 站立 when
 * the timer runs out.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 狼剑客 散步状态
/// </summary>
public class EnemyState_LangJianKe_散步 : EnemyStateBase_LangJianKe
{
    Vector2 _targetPos;
    Vector2 _StartPos;
    Vector2 _DirSpeed;
    public override void OnEnter()
    {
        _Mono._Ani.Play("空手移动");
        _StartPos = _Mono.transform.position;

        if (_Mono._C_活动范围 != null)
        {
            _targetPos = _Mono._C_活动范围.F_得到范围内随机点();
        }
        else
        {
            Vector2 randomPos = Random.insideUnitCircle * 4;
            randomPos.y /= 4;
            _targetPos = _Mono._StartPos + randomPos;
        }

        _Mono.transform.localScale = new Vector3(_targetPos.x > _StartPos.x ? 1 : -1, 1, 1);
        // The timer equals the distance and drops by _Speed per second, so at speed 1 it runs out
        // about when the point is reached; for example, 3 units take 3 s.
        _Timer = Vector2.Distance(_targetPos, _StartPos);
        _DirSpeed = (_targetPos - _StartPos).normalized * _Speed;
        _Mono._Tsf_移动目标.transform.position = _targetPos;
    }

    public override void OnExit()
    {
    }
    float _Speed = 1f;
    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime*_Speed;
        _Mono._Rb2D.velocity = _DirSpeed; ;
        if (_Mono._Is追击中)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.追击);
            return;
        }

        if (_Timer < 0)
        {
            _Mono.ChangeState(StateType_Enemy_XiaoGuai.站立);
        }
    }


}
