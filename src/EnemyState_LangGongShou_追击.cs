/*
 * Chase state for LangGongShou. On entry it compares the distance to the player with 35: farther
 * away it walks at a fixed velocity toward a random point beside the player, closer it stands and
 * waits. While walking it gives up after 3 s out of sight. While standing, when the timer runs out
 * it attacks with 70% chance if the player is in view, otherwise it re-enters 追击 to choose again.
 */
using UnityEngine;
/// <summary>
/// 狼拱兽 追击状态
/// </summary>
public class EnemyState_LangGongShou_追击 : EnemyStateBase_LangGongShou
{
    Vector2 _targetPos;
    Vector2 _StartPos;
    Vector2 _DirSpeed;
    bool _靠近玩家;

    float _离开视野时间;

    public override void OnEnter()
    {
        _离开视野时间 = 0;
        _StartPos = _Mono.transform.position;
        Vector2 玩家位置 = _Mono._Tsf_玩家.position;
        // For example, at 40 units the enemy walks and at 10 units it stands, so attacks are only
        // chosen at close range.
        if (Vector2.Distance(_StartPos, 玩家位置) > 35f)
        {
            _靠近玩家 = true;
            _Mono._Ani.Play("移动");
            // The offset goes on the side of the player that faces the enemy, 1.5 to 25 units
            // along x, with up to 0.5 units of vertical jitter.
            _targetPos = 玩家位置 + new Vector2(((玩家位置.x < _StartPos.x) ? 1 : -1) * Random.Range(1.5f, 25f), Random.Range(-0.5f, 0.5f));
            _Mono.transform.localScale = new Vector3(玩家位置.x > _StartPos.x ? 1 : -1, 1, 1);
            _DirSpeed = (_targetPos - _StartPos).normalized * _Speed;
            _Mono._Tsf_移动目标.transform.position = _targetPos;
            if (_Mono._Is视野范围内)
                _Timer = Random.Range(1.5f, 2.25f);
            else
                _Timer = Random.Range(1.0f, 2f);
        }
        else
        {
            _靠近玩家 = false;
            _Mono._Ani.Play("站立");
            _Timer = Random.Range(1.5f, 2.5f);
        }

    }

    public override void OnExit()
    {
    }
    float _Speed = 2f;
    public override void OnUpdate()
    {

        // _Speed 2 makes the timer run twice as fast, so a 2 s roll lasts 1 s of real time.
        _Timer -= Time.deltaTime * _Speed;
        if (_靠近玩家)
        {
            _Mono._Rb2D.velocity = _DirSpeed;
            if (!_Mono._Is视野范围内)
            {
                _离开视野时间 += Time.deltaTime;
                if (_离开视野时间 >= 3)
                {
                    _Mono._Is追击中 = false;
                    _Mono._Rb2D.velocity = Vector2.zero;
                    _Mono.ChangeState(StateType_Enemy_LangGongShou.站立);
                }
            }
            else
            {
                _离开视野时间 = 0;
            }
        }
        else
        {
            if (_Timer < 0)
            {
                if (_Mono._Is视野范围内 && Random.value < 0.7f)
                {
                    _Mono.ChangeState(StateType_Enemy_LangGongShou.攻击);
                }
                else
                {
                    _Mono.ChangeState(StateType_Enemy_LangGongShou.追击);
                }
            }
            return;
        }
    }
}
