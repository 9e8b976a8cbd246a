/*
 * Summoned zombie. After F_SetTaget gives it a target and a death callback, FixedUpdate pushes it
 * toward the target every physics step and keeps it facing the target. It dies in one of two ways:
 * by getting within 1.5 units of the target, which also heals the target if it has a C_敌人AI_幽魂_金池,
 * or through any BeAttack call. Both paths set _Is死亡 and invoke the callback. F_定身 freezes
 * movement and animation for a given time, and F_定身结束 undoes that.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_金池_僵尸 : MonoBehaviour, IBeAttack, I定身术
{
    #region IBeAttack 接口属性
    private System.Action _死亡回调;
    public  bool _Is被定 { get; set; }
    public GameObject _GO_定身术特效;

    /// <summary>
    /// The faction is fixed at 2. Assignments are ignored and only log an error.
    /// </summary>
    public int _阵营
    {
        get => 2;
        set
        {
            Debug.LogError("114514?????");
        }
    }
    public Vector2 _BeAttack_Pos { get; set; }
    public float _BeAttack_击退力度 { get; set; }
    #endregion


    /// <summary>
    /// Filled in Start by GetComponent and child lookups; the children Model and 影子 must exist.
    /// </summary>
    [HideInInspector] public Rigidbody2D _Rb2D;
    [HideInInspector] public Animator _Ani;
    [HideInInspector] public Collider2D _Co2D_自身碰撞器;
    [HideInInspector] public bool _Is死亡;
    [HideInInspector] public SpriteRenderer _SR_Model, _SR_影子;

    /// <summary>
    /// 追踪对象，初始化时赋值
    /// </summary>
    private Transform _Tsf_Target;
    private C_敌人AI_幽魂_金池 _金池长老;
    public float _Speed = 3;

    public AudioClip _AudioC_小妖死亡;
    private void Start()
    {
        _Co2D_自身碰撞器 = GetComponent<Collider2D>();
        _Rb2D = GetComponent<Rigidbody2D>();
        _Ani = GetComponent<Animator>();
        _SR_Model = transform.Find("Model").GetComponent<SpriteRenderer>();
        _SR_影子 = transform.Find("影子").GetComponent<SpriteRenderer>();
    }
    private void FixedUpdate()
    {
        // Without a target, which means F_SetTaget has not been called, the zombie stays still.
        if (_Tsf_Target == null)
        {
            return;
        }
        if (_Is死亡)
        {
            return;
        }
        if (_Is被定)
        {
            return;
        }

        Vector2 force = (_Tsf_Target.position - transform.position).normalized;

        // AddForce uses the default Force mode, so velocity builds up over successive steps
        // instead of being capped at _Speed.
        _Rb2D.AddForce(force * _Speed);

        transform.localScale = new Vector3((_Tsf_Target.position.x > transform.position.x) ? 1 : -1, 1, 1);

        // On contact the zombie fades over 2 s and is destroyed after 3 s. The _Is死亡 check above
        // stops further movement in the meantime.
        if (Vector2.Distance(_Tsf_Target.position, transform.position) < 1.5f)
        {
            _Is死亡 = true;
            _死亡回调?.Invoke();
            _SR_Model.DOFade(0, 2);
            _SR_影子.DOFade(0, 2);

            _金池长老?.F_接触僵尸_回复生命();
            Invoke(nameof(F_销毁), 3);
        }

    }

    private void F_销毁()
    {
        GameObject.Destroy(gameObject);
    }

    public void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        // Both death paths set _Is死亡 first, so the callback fires once even if the zombie is hit
        // again while dying.
        if (_Is死亡)
        {
            return;
        }
        _Is死亡 = true;

        _死亡回调?.Invoke();
        StartCoroutine(Cor_死亡());
    }

    #region 死亡
    /// <summary>
    /// Sequence: disable the collider, knock back horizontally at speed 15 for 0.5 s, play 死亡 and
    /// wait 2.5 s. Then fade over 2 s and destroy after another 2.5 s.
    /// </summary>
    private IEnumerator Cor_死亡()
    {
        _Co2D_自身碰撞器.enabled = false;

        _Ani.Play("受击");
        _Rb2D.velocity = 15 * new Vector2(transform.position.x - _BeAttack_Pos.x, 0).normalized;
        transform.localScale = new Vector3((_BeAttack_Pos.x > transform.position.x) ? 1 : -1, 1, 1);

        AudioManager.Instance.F_Play_SFX(_AudioC_小妖死亡);
        yield return new WaitForSeconds(.5f);
        _Rb2D.velocity = Vector2.zero;

        _Ani.Play("死亡");
        yield return new WaitForSeconds(2.5f);
        _SR_Model.DOFade(0, 2);
        _SR_影子.DOFade(0, 2);
        yield return new WaitForSeconds(2.5f);
        GameObject.Destroy(gameObject);
    }
    #endregion

    public void F_SetTaget(Transform tsf, System.Action 死亡回调)
    {
        _Tsf_Target = tsf;
        // GetComponent yields null when the target lacks C_敌人AI_幽魂_金池, which the ?. call in
        // FixedUpdate allows for.
        _金池长老 = tsf.GetComponent<C_敌人AI_幽魂_金池>();

        _死亡回调 = 死亡回调;
    }

    #region 定身术
    public void F_定身(float 时间)
    {
        // _Is被定 makes FixedUpdate skip steering. The velocity is zeroed here because the body
        // would otherwise keep its momentum.
        _Is被定 = true;

        _Rb2D.velocity = Vector2.zero;
        _Ani.speed = 0;

        _GO_定身术特效.SetActive(true);
        // Copying the zombie's scale mirrors the effect to match its facing.
        _GO_定身术特效.transform.localScale = transform.localScale;

        // Invoke does not cancel an earlier pending call, so a second freeze before the first ends
        // leaves two pending ends, and the earlier one unfreezes.
        Invoke(nameof(F_定身结束), 时间);
    }

    public void F_定身结束()
    {
        _Ani.speed = 1;
        _Is被定 = false;
        _GO_定身术特效.SetActive(false);
    }
    #endregion
}
