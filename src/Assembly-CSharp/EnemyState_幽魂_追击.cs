/*
 * Chase state. Each entry picks a point 1.5 to 4 units from the player on the enemy's side, with
 * up to half a unit of vertical jitter, and steers the Rigidbody2D toward it for a short random
 * time. When time is up it starts another chase leg or switches to 攻击. The choice depends on
 * counters of how many legs have run and how far they aimed. These counters live on the reused
 * state object and reset only when an attack is chosen.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyState_幽魂_追击 : EnemyStateBase_幽魂
{
    private float _Speed = 2;
    private float _Speed1 = 2.25f;
    private float _Speed2 = 4f;

    private Vector2 _targetPos;

    private Vector2 _StartPos;
    public float _Distance;

    private float _累计判定距离 = 0;
    private int _累计判定次数 = 0;

    public override void OnEnter()
    {
        _Mono._Ani.Play("移动");
        _StartPos = _Mono.transform.position;

        Vector2 玩家位置 = _Mono._Tsf_玩家.position;
        _targetPos = 玩家位置 + new Vector2(
            ((玩家位置.x < _StartPos.x) ? 1 : -1) * Random.Range(1.5f, 4f),
            Random.Range(-.5f, .5f));

        _Mono.transform.localScale = new Vector3((玩家位置.x < _StartPos.x) ? 1 : -1, 1, 1);

        _Mono._Tsf_移动目标.transform.position = _targetPos;
        _Distance = Vector2.Distance(_StartPos, _targetPos);
        
        
        if (_Mono._Is视野范围内)
        {
            // Legs last 1 to 1.5 s while the player is in view, and 0.75 to 1 s otherwise.
            _Timer = Random.Range(1, 1.5f);
        }
        else
        {
            _Timer = Random.Range(0.75f, 1f);
        }

        // Short hops under 2 units move at 2.25 units per second, longer ones at 4.
        if(_Distance < 2)
        {
            _Speed = _Speed1;
        }
        else
        {
            _Speed = _Speed2;
        }
        
        _累计判定次数++;
        // Each leg adds at most 5 to the running distance total.
        _累计判定距离+= Mathf.Clamp( _Distance, 0 , 5);
    }

    public override void OnExit()
    {
    }




    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer > 0)
        {
            Vector2 force = _Speed * (_targetPos - _Mono._Rb2D.position).normalized;
            // Lerping the velocity by deltaTime * 10.9 eases into the target velocity. At 60 fps
            // about 18% of the remaining gap closes each frame.
            _Mono._Rb2D.velocity = Vector2.Lerp(_Mono._Rb2D.velocity, force, Time.deltaTime * 10.9f);
        }
        else
        {
            // Defaults to another chase leg when no attack condition matches.
            StateType_Enemy_幽魂 newState = StateType_Enemy_幽魂.追击;
            // 20% of the time the counters are ignored and the chase continues. Example: the
            // fourth leg ends with count 4 and a roll of 0.5, so the state switches to 攻击 and both
            // counters are zeroed. A leg ending with total 6 and _Distance 2.5 also attacks.
            if(Random.value < 0.8f)
            {
                if(_累计判定次数 >= 4)
                {
                    _累计判定次数 = 0;
                    _累计判定距离 = 0;
                    newState = StateType_Enemy_幽魂.攻击;
                }
                else if(_累计判定距离 >= 20 && _Distance > 3)
                {
                    _累计判定次数 = 0;
                    _累计判定距离 = 0f;
                    newState = StateType_Enemy_幽魂.攻击;

                }
                else if(_累计判定距离 >= 5f && _Distance < 3f)
                {
                    _累计判定次数 = 0;
                    _累计判定距离 = 0f;
                    newState = StateType_Enemy_幽魂.攻击;
                }
            }

            _Mono.ChangeState(newState);
        }
    }
}
