/*
 * Summoning state for the 幽魂 enemy. While it is active, the body's collider becomes a trigger,
 * _Is飞升 is set and a halo of two sprites fades in. After a first wait of 2 to 4 s, and then every
 * 1 to 2.5 s, it asks the owner's zombie spawner for one zombie that targets the owner, up to 12
 * per entry. Zombie deaths are counted through a callback. After 12 deaths, the next tick fades
 * the halo out and the tick after that returns to 站立. OnExit restores the collider and hides the
 * halo.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class EnemyState_金池_飞升 : EnemyStateBase_幽魂
{
    private int _最大生成数量 = 12;
    /// <summary>
    /// Caches the halo's child sprites and their authored colors once, so each entry can fade from
    /// zero alpha back to the authored alpha. It needs a child 飞升光环 holding 功德金光 and 光圈回缩.
    /// </summary>
    public override EnemyStateBase_幽魂 Init(C_敌人AI_幽魂 EnemyMono)
    {
        Transform trans = EnemyMono.transform.Find("飞升光环");
        _GO_飞升光环 = trans.gameObject;
        _SR_功德金光= trans.Find("功德金光").GetComponent<SpriteRenderer>();
        _SR_光圈 = trans.Find("光圈回缩").GetComponent<SpriteRenderer>();

        _Co_功德金光 = _SR_功德金光.color;
        _Co_光圈 = _SR_光圈.color;
        return base.Init(EnemyMono);
    }



    private GameObject _GO_飞升光环;
    private SpriteRenderer _SR_功德金光, _SR_光圈;
    private Color _Co_功德金光, _Co_光圈;


    private bool _下次僵尸死亡后返回站立 = false;
    private bool _特效已经关闭 = false;


    private int _死亡僵尸数量;
    private bool _可以生成僵尸;
    private int _已经生成的数量;
    public override void OnEnter()
    {
        _Mono._Ani.Play("飞升");
        _死亡僵尸数量 = 0;

        _Mono._Co2D_自身碰撞器.isTrigger = true;
        _下次僵尸死亡后返回站立 = false;
        _Mono._Is飞升 = true;
        _特效已经关闭 = false;
        _可以生成僵尸 = true;
        _已经生成的数量 = 0;

        _Timer = Random.Range(2f, 4f);

        Color temp;
        temp = _Co_功德金光;
        temp.a = 0.0f;
        _SR_功德金光.color = temp;

        temp = _Co_光圈;
        temp.a = 0.0f;
        _SR_光圈.color = temp;


        _SR_功德金光.DOFade(_Co_功德金光.a, 1f);
        _SR_光圈.DOFade(_Co_光圈.a, 1f);
        _GO_飞升光环.SetActive(true);
    }

    public override void OnExit()
    {
        _Mono._Co2D_自身碰撞器.isTrigger = false;
        _Mono._Is飞升 = false;
        _GO_飞升光环.SetActive(false);
    }


    public override void OnUpdate()
    {
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            // The timer is re-armed on every expiry, so spawning, fading and the final state
            // change each happen on separate ticks.
            _Timer = Random.Range(1f, 2.5f);
            if (_下次僵尸死亡后返回站立)
            {
                if (_特效已经关闭)
                {
                    _Mono.ChangeState(StateType_Enemy_幽魂.站立);
                }
                else
                {
                    _特效已经关闭 = true;
                    _SR_功德金光.DOFade(0.0f, 1f);
                    _SR_光圈.DOFade(0.0f, 1f);
                }
            }
            else
            {
                if (_可以生成僵尸)
                {
                    _已经生成的数量++;
                    // The 12th spawn clears _可以生成僵尸 and still spawns, so 12 zombies spawn per
                    // entry.
                    if (_已经生成的数量 >= _最大生成数量)
                    {
                        _可以生成僵尸 = false;
                    }
                    // The owner is passed as the target, so zombies walk toward it.
                    _Mono._僵尸生成器.F_生成一只僵尸(_Mono.transform, F_小僵尸死亡回调);
                }
            }
        }
    }


    private void F_小僵尸死亡回调()
    {
        _死亡僵尸数量++;
        // Reaching 12 deaths sets the flag. OnUpdate then needs two more timer expiries: one to
        // start the 1-second fade-out and one to change state.
        if(_死亡僵尸数量 >= _最大生成数量)
        {
            _下次僵尸死亡后返回站立 = true;
        }
    }
}
