/*
 * Implements a boss enemy whose states are objects sharing one owner, plus a variant that adds a
 * 飞升 state. Start fills _FSM.states through the virtual F_添加状态 and enters 站立. BeAttack lowers HP,
 * updates the lazily created boss bar, and switches to 死亡 at zero HP or to 受击 when _Curr僵直数值
 * reaches its threshold. The attack state chains random attacks as coroutines on the owner; each
 * sets damage on the shared _C_攻击判断 and waits one clip, pausing while _Is被定 is set.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class C_敌人AI_幽魂 : C_敌人AI_Base<StateType_Enemy_幽魂, EnemyStateBase_幽魂>, IBoss
{
    [HideInInspector] ItemUI_BossHP _mUI_BossHP;
    /// <summary>
    /// Created on first access: the bar starts hidden and is seeded with current HP and _EnemyName,
    /// so later code only sets _可见性 and values.
    /// </summary>
    public ItemUI_BossHP _UI_BossHP
    {
        get
        {
            if (_mUI_BossHP == null)
            {
                _mUI_BossHP = GameManager.Instance.F_Get_ItemUI_BossHP();
                _mUI_BossHP._可见性 = false;
                _mUI_BossHP.F_SetVal(_Data._CurrHP, _Data._MaxHP);
                _mUI_BossHP.F_设置名字(_EnemyName);
            }
            return _mUI_BossHP;
        }
        set => _mUI_BossHP = value;
    }

    /// <summary>
    /// Starts with an empty handler, so BeAttack can invoke it with no subscribers and no null
    /// check.
    /// </summary>
    public event Action _Boss死亡 = () => { };


    [SerializeField] GameObject _拍地板特效Prefab;

    [HideInInspector] public GameObject _GO_激光蓄力特效;
    [HideInInspector] public GameObject _GO_激光特效;
    public AudioClip _AudioC_攻击音效1;
    [Header("金池长老拥有Start")]
    [HideInInspector] public bool _Is飞升;
    public Enemy_生成_金池_僵尸 _僵尸生成器;
    public AudioClip _AudioC_金池长老入场;
    [Header("金池长老拥有End")]
    public bool __;
    private bool _已经触发BGM;
    private float _StartDrag;
    public void F_Ani_Play_攻击音效1()
    {
        AudioManager.Instance.F_Play_SFX(_AudioC_攻击音效1);
    }
    /// <summary>
    /// Start runs after the base Awake, so _Rb2D and _FSM exist here, and the states are added
    /// before the first ChangeState.
    /// </summary>
    void Start()
    {
        _StartDrag = _Rb2D.drag;
        _GO_激光蓄力特效 = transform.Find("激光_蓄力特效").gameObject;
        _GO_激光特效 = transform.Find("激光_特效").gameObject;
        F_添加状态();

        ChangeState(StateType_Enemy_幽魂.站立);
    }
    /// <summary>
    /// Virtual so the 金池 variant can add states. Init returns the state itself, which lets it sit
    /// directly in the initializer.
    /// </summary>
    public virtual void F_添加状态()
    {
        _FSM.states = new Dictionary<StateType_Enemy_幽魂, EnemyStateBase_幽魂>()
        {
            { StateType_Enemy_幽魂.站立, new EnemyState_幽魂_站立().Init(this) },
            { StateType_Enemy_幽魂.散步, new EnemyState_幽魂_散步().Init(this) },
            { StateType_Enemy_幽魂.追击, new EnemyState_幽魂_追击().Init(this) },
            { StateType_Enemy_幽魂.攻击, new EnemyState_幽魂_攻击().Init(this) },
            { StateType_Enemy_幽魂.受击, new EnemyState_幽魂_受击().Init(this) },
            { StateType_Enemy_幽魂.死亡, new EnemyState_幽魂_死亡().Init(this) },
        };
    }

    public void F_Ani_生成拍地板特效(float size)
    {
        GameObject go = Instantiate(_拍地板特效Prefab, transform.position, Quaternion.identity);
        go.transform.localScale = new Vector3(size, size);
    }

    public void F_Ani_屏幕震动(float 持续时间)
    {
        GameSceneController.F_屏幕震动(持续时间, 0.15f, 12);
    }
    /// <summary>
    /// Repeats the base trigger logic and also shows the bar. The battle BGM starts only on the
    /// first player entry.
    /// </summary>
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _Is追击中 = true;
            _Tsf_玩家 = collision.transform;
            _Is视野范围内 = true;
            _UI_BossHP._可见性 = true;

            if (_已经触发BGM == false)
            {
                _已经触发BGM = true;
                AudioManager.Instance.F_Play_BGM(AudioManager.Instance._AudioC_云宫迅音_战斗);
            }
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {

    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
        }
    }

    /// <summary>
    /// Removes the boss bar and switches back to the normal BGM when the boss object is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        F_删除血条();
        AudioManager.Instance.F_Play_BGM(AudioManager.Instance._AudioC_黑神话_悟空_BGM);
    }
    public void F_删除血条()
    {
        if (_UI_BossHP != null)
        {
            Destroy(_UI_BossHP.gameObject);
            _UI_BossHP = null;
        }
    }

    /// <summary>
    /// Unlike the base, this ignores hits while _Is虚幻 or dead. It pushes with an impulse of 100
    /// times the knockback instead of setting velocity.
    /// </summary>
    public override void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        if (_Is虚幻) return;
        if (_Is死亡) return;

        // Stored so the 受击 state can turn toward the attacker.
        _BeAttack_Pos = atk_Pos;
        _BeAttack_击退力度 = atk_击退力度;

        if (_Cor_受击变色 != null)
        {
            StopCoroutine(_Cor_受击变色);
        }
        _Cor_受击变色 = StartCoroutine(Cor_受击变色());
        _Rb2D.AddForce(100f * _BeAttack_击退力度 * new Vector2(transform.position.x > _BeAttack_Pos.x ? 1 : -1, 0), ForceMode2D.Impulse);
        _UI_BossHP._可见性 = true;

        {
            _Data._CurrHP -= atk_生命;
            _UI_BossHP.F_SetVal(_Data._CurrHP, _Data._MaxHP);
            // Reaching zero fires _Boss死亡 before the switch to 死亡.
            if (_Data._CurrHP <= 0)
            {
                _Boss死亡();
                ChangeState(StateType_Enemy_幽魂.死亡);
            }

            // Example: threshold 30, growth 10, current 20, and a hit of 12 give 32. The value
            // resets to 0, the threshold becomes 40 (clamped by the limit), and the boss enters
            // 受击, so each stagger needs more than the last.
            _Data._Curr僵直数值 += atk_僵直;
            if (_Data._Curr僵直数值 >= _Data._Max僵直数值)
            {
                _Data._Curr僵直数值 = 0;
                _Data._Max僵直数值 += _Data._僵直数值增长;
                ChangeState(StateType_Enemy_幽魂.受击);
            }
        }

    }
}

public class C_敌人AI_幽魂_金池 : C_敌人AI_幽魂
{
    public AudioSource _AudioS_金池长老入场;
    /// <summary>
    /// Adds 飞升 to the base states, starts the entrance sound and hooks its fade-out to the player's
    /// _On_Die. OnDestroy removes that hook.
    /// </summary>
    public override void F_添加状态()
    {
        base.F_添加状态();
        _FSM.states.Add(StateType_Enemy_幽魂.飞升, new EnemyState_金池_飞升().Init(this));
        _AudioS_金池长老入场 = AudioManager.Instance.F_GO_Play_SFX(_AudioC_金池长老入场);
        GameManager.Instance._Pub_PC._On_Die += F_销毁音效;
    }
    private bool _已经飞升;
    private bool _音效已经销毁;
    /// <summary>
    /// Fades the entrance sound linearly over 3 seconds, then destroys its object. The flag and
    /// null check keep this to one run, whether it comes from player death or OnDestroy.
    /// </summary>
    private void F_销毁音效()
    {
        if (_音效已经销毁) return;
        if (_AudioS_金池长老入场 == null) return;
        _音效已经销毁 = true;
        _AudioS_金池长老入场.DOFade(0, 3).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(_AudioS_金池长老入场.gameObject);
        });
    }
    protected override void OnDestroy()
    {
        GameManager.Instance._Pub_PC._On_Die -= F_销毁音效;
        F_销毁音效();
        base.OnDestroy();

    }
    /// <summary>
    /// Freezing is ignored while _Is飞升 is set.
    /// </summary>
    public override void F_定身(float 时间)
    {
        if (_Is飞升) return;
        base.F_定身(时间);
    }
    public override void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        if (_Is虚幻) return;
        if (_Is死亡) return;
        if (_Is飞升) return;

        Debug.LogError(atk_生命);

        // Taken once, for the hit that leaves HP at or below half but above zero. Example: max
        // 1000, current 600, hit 150 gives 450, so the boss enters 飞升 with no flash, push or 僵直
        // change. A hit that would take HP to 0 or below goes to the base, so death still happens.
        if (!_已经飞升 && _Data._CurrHP - atk_生命 <= _Data._MaxHP * 0.5f && _Data._CurrHP - atk_生命 > 0)
        {
            _Data._CurrHP -= atk_生命;
            _已经飞升 = true;
            _UI_BossHP.F_SetVal(_Data._CurrHP, _Data._MaxHP);
            ChangeState(StateType_Enemy_幽魂.飞升);
        }
        else
        {
            base.BeAttack(atk_生命, atk_僵直, atk_击退力度, atk_Pos, atk_Is远程);
        }
    }

    public void F_接触僵尸_回复生命()
    {
        // Heals 7.5% of max HP, clamped: max 1000 and current 980 give 1055, stored as 1000.
        _Data._CurrHP = Mathf.Clamp(_Data._CurrHP + _Data._MaxHP * 0.075f, 0, _Data._MaxHP);
        _UI_BossHP.F_SetVal(_Data._CurrHP, _Data._MaxHP);
    }
}



#region 状态
/// <summary>
/// Common base for the boss states. Each holds the owning C_敌人AI_幽魂 and its own _Timer.
/// </summary>
public abstract class EnemyStateBase_幽魂 : IState
{
    public C_敌人AI_幽魂 _Mono;
    public float _Timer;

    public virtual EnemyStateBase_幽魂 Init(C_敌人AI_幽魂 EnemyMono)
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
/// <summary>
/// 敌人 幽魂 受击
/// </summary>


public class EnemyState_幽魂_受击 : EnemyStateBase_幽魂
{

    public override void OnEnter()
    {
        _Mono._Ani.Play("受击");
        // Scale x is 1 when the attacker is to the left, the same facing rule the attack state
        // uses, so the boss turns toward the hit.
        _Mono.transform.localScale = new Vector3(_Mono._BeAttack_Pos.x < _Mono.transform.position.x ? 1 : -1, 1, 1);
        _Timer = 1.5f;
    }
    public override void OnExit()
    {
    }
    public override void OnUpdate()
    {
        // OnUpdate runs only while the base Update lets the FSM tick, so freezing pauses this 1.5
        // second timer.
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            _Mono.ChangeState(StateType_Enemy_幽魂.站立);
        }
    }
}


#endregion
/// <summary>
/// 敌人 幽魂 攻击
/// </summary>

public class EnemyState_幽魂_攻击 : EnemyStateBase_幽魂
{
    /// <summary>
    /// Read once, when F_添加状态 constructs the state.
    /// </summary>
    private ItemSO_Data_金池招式系数 _系数Data;
    /// <summary>
    /// F_连击 matches these strings, and the coroutines also use them as clip names for playing and
    /// for length lookups.
    /// </summary>
    private List<string> _List_攻击名称 = new List<string>() { "龟派气功_蓄力", "双峰贯耳", "磕头", "震荡波_一段", "扫地" };

    public EnemyState_幽魂_攻击()
    {
        _系数Data = MyDataManager.Instance._Data_Enemy._Data_金池招式系数;    
    }


    private int _连击次数;
    private int _Max连击次数;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so a combo has 3 to 5 attacks.
    /// </summary>
    private Vector2Int _Ran连击次数 = new Vector2Int(3, 6);
    public override void OnEnter()
    {
        F_攻击();
    }
    /// <summary>
    /// Stopping the coroutine and hiding both laser effects keeps a combo from continuing, and a
    /// laser from staying visible, when the state is left mid-attack, for example for 受击.
    /// </summary>
    public override void OnExit()
    {
        if (_Cor_攻击 != null)
        {
            _Mono.StopCoroutine(_Cor_攻击);
            _Cor_攻击 = null;
        }
        _Mono._GO_激光蓄力特效.SetActive(false);
        _Mono._GO_激光特效.SetActive(false);

    }
    public override void OnUpdate()
    {
    }

    private Coroutine _Cor_攻击;
    private void F_攻击()
    {
        // With a 15% chance, the four-hit 震荡波 runs instead of a combo and bypasses the combo
        // counter.
        if (UnityEngine.Random.value < 0.15f)
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_震荡波四连());
            return;
        }
        _连击次数 = 0;
        _Max连击次数 = UnityEngine.Random.Range(_Ran连击次数.x, _Ran连击次数.y);
        F_连击();
    }
    private void F_连击()
    {
        int ranAtkIndex = UnityEngine.Random.Range(0, _List_攻击名称.Count);
        // The count rises before the check: with a max of 3, the first two attacks have follow-ups
        // and the third returns to 站立.
        _连击次数++;
        bool 有后续 = _连击次数 < _Max连击次数;
        _Mono._Ani.Play("New State");

        if (_List_攻击名称[ranAtkIndex] == "龟派气功_蓄力")
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_龟派气功(有后续));
            return;
        }

        if (_List_攻击名称[ranAtkIndex] == "双峰贯耳")
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_双峰贯耳(有后续));
            return;
        }
        if (_List_攻击名称[ranAtkIndex] == "扫地")
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_扫地(有后续));
            return;
        }
        if (_List_攻击名称[ranAtkIndex] == "磕头")
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_磕头(有后续));
            return;
        }
        if (_List_攻击名称[ranAtkIndex] == "震荡波_一段")
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_震荡波_一段(有后续));
            return;
        }
    }

    /// <summary>
    /// Called at the end of each attack coroutine, so the next attack starts from inside the
    /// finished one and _Cor_攻击 holds the newest coroutine for OnExit.
    /// </summary>
    private void F_判断是否有后续(bool 有后续)
    {
        if (有后续)
        {
            F_连击();
            return;
        }
        _Mono.ChangeState(StateType_Enemy_幽魂.站立);
    }
    /// <summary>
    /// Turns toward the player and sets velocity along the normalized direction at 4 times 冲力: 冲力
    /// 10 gives speed 40, and 0 halts the boss. This needs _Tsf_玩家, which is set when the player
    /// enters the trigger.
    /// </summary>
    private void F_攻击朝向和冲力(float 冲力)
    {
        Vector2 self = _Mono.transform.position;
        Vector2 target = _Mono._Tsf_玩家.position;
        bool is左边 = target.x < self.x;

        _Mono._Rb2D.velocity = Vector2.zero;
        _Mono._Rb2D.velocity = 4 * 冲力 * (target - self).normalized;
        _Mono.transform.localScale = new Vector3(is左边 ? 1 : -1, 1, 1);
    }
    private IEnumerator Cor_震荡波四连()
    {
        yield return null;

        _Mono._C_攻击判断._伤害 = _Mono._Data._Atk * _系数Data._震荡波_四连._伤害系数;
        _Mono._C_攻击判断._击退力度 = _系数Data._震荡波_四连._击退力度;

        _Timer = _Mono._Dict_Anis_name_time["震荡波_四连"];
        _Mono._Ani.Play("震荡波_四连");
        float time = 0;
        // Time accumulates only while not frozen. Since F_定身 also sets the animator speed to 0,
        // the wait stays in step with the paused clip.
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
        // Half the time the 震荡波 sequence ends with a 龟派气功 that has no follow-up.
        if (UnityEngine.Random.value > 0.5)
        {
            _Cor_攻击 = _Mono.StartCoroutine(Cor_龟派气功(false));
        }
        else
        {
            _Mono.ChangeState(StateType_Enemy_幽魂.站立);
        }
    }
    private IEnumerator Cor_龟派气功(bool 有后续)
    {
        yield return null;

        _Mono._C_攻击判断._伤害 = _Mono._Data._Atk * _系数Data._龟派气功_释放._伤害系数;
        _Mono._C_攻击判断._击退力度 = _系数Data._龟派气功_释放._击退力度;

        F_攻击朝向和冲力(0);

        // The charge lasts a random 0.3 to 2 seconds and the release 0.8 to 1.2 seconds, rather
        // than clip lengths.
        _Timer = UnityEngine.Random.Range(0.3f, 2f);

        _Mono._Ani.Play("龟派气功_蓄力");
        _Mono._GO_激光蓄力特效.SetActive(true);

        float time = 0;
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }

        _Timer = UnityEngine.Random.Range(0.8f, 1.2f);
        _Mono._Ani.Play("龟派气功_释放");
        _Mono._GO_激光蓄力特效.SetActive(false);
        _Mono._GO_激光特效.SetActive(true);
        time = 0;
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }

        // The laser is hidden before chaining, so the next attack starts without it.
        _Mono._GO_激光特效.SetActive(false);
        F_判断是否有后续(有后续);
    }

    private IEnumerator Cor_双峰贯耳(bool 有后续)
    {
        yield return null;

        _Mono._C_攻击判断._伤害 = _Mono._Data._Atk * _系数Data._双峰贯耳._伤害系数;
        _Mono._C_攻击判断._击退力度 = _系数Data._双峰贯耳._击退力度;

        F_攻击朝向和冲力(10);

        _Timer = _Mono._Dict_Anis_name_time["双峰贯耳"];

        _Mono._Ani.Play("双峰贯耳");
        float time = 0;
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
        F_判断是否有后续(有后续);
    }
    private IEnumerator Cor_扫地(bool 有后续)
    {
        yield return null;

        _Mono._C_攻击判断._伤害 = _Mono._Data._Atk * _系数Data._扫地._伤害系数;
        _Mono._C_攻击判断._击退力度 = _系数Data._扫地._击退力度;

        F_攻击朝向和冲力(10);

        _Timer = _Mono._Dict_Anis_name_time["扫地"];
        _Mono._Ani.Play("扫地");
        float time = 0;
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }

        F_判断是否有后续(有后续);
    }
    private IEnumerator Cor_磕头(bool 有后续)
    {
        yield return null;

        _Mono._C_攻击判断._伤害 = _Mono._Data._Atk * _系数Data._磕头._伤害系数;
        _Mono._C_攻击判断._击退力度 = _系数Data._磕头._击退力度;

        F_攻击朝向和冲力(10);

        _Timer = _Mono._Dict_Anis_name_time["磕头"];
        _Mono._Ani.Play("磕头");
        float time = 0;
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
        F_判断是否有后续(有后续);
    }

    private IEnumerator Cor_震荡波_一段(bool 有后续)
    {
        yield return null;

        _Mono._C_攻击判断._伤害 = _Mono._Data._Atk * _系数Data._震荡波_一段._伤害系数;
        _Mono._C_攻击判断._击退力度 = _系数Data._震荡波_一段._击退力度;

        F_攻击朝向和冲力(0);

        _Timer = _Mono._Dict_Anis_name_time["震荡波_一段"];
        _Mono._Ani.Play("震荡波_一段");
        float time = 0;
        while (time < _Timer)
        {
            if (_Mono._Is被定 == false)
            {
                time += Time.deltaTime;
            }
            yield return null;
        }
        F_判断是否有后续(有后续);
    }
}
