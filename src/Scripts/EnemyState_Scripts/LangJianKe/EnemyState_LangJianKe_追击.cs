/*
 * Chase state for LangJianKe. Each entry picks a point 1–3 units beside the player on the enemy's
 * side and raycasts to it, updating _连续移动撞墙次数 by whether the path is blocked. It sets a shorter
 * timer when the player is visible. Each frame the velocity eases toward the target direction, and
 * 5 s out of sight ends the chase. When the timer expires, the enemy attacks with 75% chance if
 * the player is visible; otherwise it re-enters 追击 to pick a new point.
 */
using UnityEngine;
/// <summary>
/// 狼剑客 追击状态
/// </summary>
public class EnemyState_LangJianKe_追击 : EnemyStateBase_LangJianKe
{
    Vector2 _targetPos;
    Vector2 _StartPos;
    Vector2 _DirSpeed;
    float _Speed = 2f;
    float _离开视野时间;
    public override void OnEnter()
    {
        _离开视野时间 = 0;
        _Mono._Ani.Play("持刀移动");
        _StartPos = _Mono.transform.position;
        Vector2 玩家位置 = _Mono._Tsf_玩家.position;
        _targetPos = 玩家位置 + new Vector2(((玩家位置.x < _StartPos.x) ? 1 : -1) * Random.Range(1.0f, 3f), Random.Range(-0.5f, 0.5f));
        _Mono.transform.localScale = new Vector3(玩家位置.x > _StartPos.x ? 1 : -1, 1, 1);
        _DirSpeed = (_targetPos - _StartPos).normalized * _Speed;
        _Mono._Tsf_移动目标.transform.position = _targetPos;


        // A hit counts as a wall only if its transform's parent is named 碰撞. Blocked entries in a
        // row add up, and any clear path resets the count to 0.
        RaycastHit2D[] hit2d = Physics2D.RaycastAll(_StartPos, (_targetPos - _StartPos).normalized, Vector2.Distance(_targetPos, _StartPos));
        bool 撞到墙 = false;
        if (hit2d.Length != 0)
        {
            foreach (RaycastHit2D hit in hit2d)
            {
                if (hit.transform.parent != null && hit.transform.parent.name == "碰撞")
                {
                    撞到墙 = true;
                    break;
                }
            }
        }
        if (撞到墙)
            _Mono._连续移动撞墙次数++;
        else
            _Mono._连续移动撞墙次数 = 0;


        if (_Mono._Is视野范围内)
            _Timer = Random.Range(1.0f, 1.5f);
        else
            _Timer = Random.Range(2.0f, 2.5f);
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        // With _Speed 2, a roll of 1.0–1.5 s expires after 0.5–0.75 s of real time.
        _Timer -= Time.deltaTime * _Speed;
        // A factor of deltaTime*10.9, about 0.18 at 60 fps, eases the velocity toward _DirSpeed
        // instead of setting it at once.
        _Mono._Rb2D.velocity = Vector2.Lerp(_Mono._Rb2D.velocity, _DirSpeed, Time.deltaTime * 10.9f); ;
        if (!_Mono._Is视野范围内)
        {
            _离开视野时间 += Time.deltaTime;
            if (_离开视野时间 >= 5)
            {
                _Mono._Is追击中 = false;
                _Mono._Rb2D.velocity = Vector2.zero;
                _Mono.ChangeState(StateType_Enemy_XiaoGuai.站立);
            }
        }
        else
        {
            _离开视野时间 = 0;
        }
        if (_Timer < 0)
        {
            if (_Mono._Is视野范围内 && Random.value < 0.75f)
            {
                _Mono.ChangeState(StateType_Enemy_XiaoGuai.攻击);
            }
            else
            {
                _Mono.ChangeState(StateType_Enemy_XiaoGuai.追击);
            }

            return;
        }
    }
}
