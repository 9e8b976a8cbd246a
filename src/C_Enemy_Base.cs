/*
 * Holds per-enemy stats built from ItemSO_Data_Enemy, plus a generic MonoBehaviour base that wires
 * components, runs an FSM and handles hits and freezing for concrete enemies. Awake loads the data
 * by _EnemyName, finds named child objects, caches animation clip lengths and creates the FSM,
 * whose states a subclass fills. Update ticks the FSM only while the enemy is alive, not _Is虚幻 and
 * not frozen. F_定身 schedules F_定身结束 to lift the freeze.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class C_Enemy_Data
{
    [SerializeField] private float _mMaxHP;
    public float _MaxHP => _mMaxHP;

    [SerializeField] private float _mCurrHP;
    public float _CurrHP { get => _mCurrHP; set => _mCurrHP = value; }

    [SerializeField] private float _mAtk;
    public float _Atk => _mAtk;

    [SerializeField] private float _m僵直数值上限;
    public float _僵直数值上限 => _m僵直数值上限;

    [SerializeField] private float _m僵直数值增长;
    public float _僵直数值增长 => _m僵直数值增长;

    [SerializeField] private float _mMax僵直数值;
    /// <summary>
    /// Writes through this setter are clamped to [0, _僵直数值上限], but the constructor sets the field
    /// directly, so only later changes are clamped. Example: limit 50, value 45, adding 10 stores
    /// 50.
    /// </summary>
    public float _Max僵直数值 { get => _mMax僵直数值; set => _mMax僵直数值 = Mathf.Clamp(value, 0, _m僵直数值上限); }

    [SerializeField] private float _mCurr僵直数值;
    public float _Curr僵直数值 { get => _mCurr僵直数值; set => _mCurr僵直数值 = value; }


    [SerializeField] private float _m击杀经验值;
    public float _击杀经验值 => _m击杀经验值;

    public C_Enemy_Data(ItemSO_Data_Enemy data)
    {
        this._mMaxHP = data._生命值;
        this._mCurrHP = _mMaxHP;
        this._mAtk = data._攻击力;
        this._m僵直数值上限 = data._僵直上限;
        this._m僵直数值增长 = data._僵直增幅;
        this._mMax僵直数值 = data._僵直数值;
        // Starts the current value 10 below the threshold, so a threshold of 30 begins at 20.
        this._mCurr僵直数值 = _mMax僵直数值 - 10;
        this._m击杀经验值 = data._击杀经验值;
    }
    public C_Enemy_Data(float mMaxHP, float mCurrHP, float mAtk, float m僵直数值上限, float m僵直数值增长, float mMax僵直数值, float mCurr僵直数值)
    {
        _mMaxHP = mMaxHP;
        _mCurrHP = mCurrHP;
        _mAtk = mAtk;
        _m僵直数值上限 = m僵直数值上限;
        _m僵直数值增长 = m僵直数值增长;
        _mMax僵直数值 = mMax僵直数值;
        _mCurr僵直数值 = mCurr僵直数值;
    }
}

public abstract class C_敌人AI_Base<TStateName, TState> : MonoBehaviour, IBeAttack, I定身术 where TStateName : Enum where TState : IState
{
    public TStateName 当前状态_仅显示;

    public string _EnemyName;
    [HideInInspector] public Rigidbody2D _Rb2D;
    [HideInInspector] public Vector2 _StartPos;
    [HideInInspector] public Animator _Ani;
    [HideInInspector] public C_攻击判断 _C_攻击判断;
    [HideInInspector] public GameObject _GO_定身术特效;

    [HideInInspector] public Transform _Tsf_玩家;
    [HideInInspector] public SpriteRenderer _SR_Model;
    [HideInInspector] public SpriteRenderer _SR_影子;
    [HideInInspector] public Transform _Tsf_移动目标;


    [HideInInspector] public bool _Is视野范围内;

    [HideInInspector] public bool _Is追击中;

    [HideInInspector] public bool _Is死亡;

    [HideInInspector] public bool _Is虚幻;

    protected FSM<TStateName, TState> _FSM;
    public Dictionary<string, float> _Dict_Anis_name_time;

    [HideInInspector] public Collider2D _Co2D_自身碰撞器;

    public C_Enemy_Data _Data;

    protected Coroutine _Cor_受击变色;

    public int _阵营 { get => 2; set => Debug.LogError("WTF??????"); }
    public Vector2 _BeAttack_Pos { get; set; }
    public float _BeAttack_击退力度 { get; set; }
    public bool _Is被定 { get; set; }


    [Header("用于标记敌人刷新，负数则不判断")] public int _EnemyInSceneID = -1;
    /// <summary>
    /// Built in Awake from the current scene ID and _EnemyInSceneID. It stays empty when the ID is
    /// negative, and F_死亡_给玩家经验 reports the death under it.
    /// </summary>
    private string _EnemyStrID = "";
    private void Awake()
    {
        // A non-negative ID makes the enemy ask GameManager whether it may appear, and the object
        // is deactivated when refused.
        if (_EnemyInSceneID >= 0)
        {
            _EnemyStrID = string.Format("敌人-{0}-{1}", MySceneManager.Instance.F_GetCurrSceneID(), _EnemyInSceneID);
            if (GameManager.Instance.F_EnemyCanInit(_EnemyStrID) == false)
            {
                this.gameObject.SetActive(false);
            }
        }

        ItemSO_Data_Enemy data = MyDataManager.Instance._Data_Enemy.F_GetVal(_EnemyName);
        _Data = new C_Enemy_Data(data);

        _Co2D_自身碰撞器 = GetComponent<Collider2D>();
        _Rb2D = GetComponent<Rigidbody2D>();
        _StartPos = transform.position;
        _Ani = GetComponent<Animator>();
        // Each Find here needs the named child on the prefab, because the chained call throws on a
        // missing one.
        _C_攻击判断 = transform.Find("攻击判断1").GetComponent<C_攻击判断>();
        _SR_Model = transform.Find("Model").GetComponent<SpriteRenderer>();
        _SR_影子 = transform.Find("影子").GetComponent<SpriteRenderer>();
        _C_攻击判断._阵营 = _阵营;
        _Is被定 = false;
        _Tsf_移动目标 = transform.Find("移动目标");
        _GO_定身术特效 = transform.Find("定身术特效").gameObject;

        // Detaching the move target keeps it at its world position instead of moving with the
        // enemy.
        _Tsf_移动目标.parent = null;

        _Dict_Anis_name_time = new Dictionary<string, float>();

        // Clip lengths are cached by name so states can wait one clip. TryAdd keeps the first
        // length when names repeat, and indexing an absent name throws.
        foreach (AnimationClip clip in _Ani.runtimeAnimatorController.animationClips)
        {
            _Dict_Anis_name_time.TryAdd(clip.name, clip.length);
        }

        _FSM = new FSM<TStateName, TState>();
        _FSM.OnStateChange += (a, b) => { 当前状态_仅显示 = b; };
    }

    protected WaitForSeconds wfsTime1 = new WaitForSeconds(0.15f);

    protected virtual void Update()
    {
        if (_Is死亡) return;
        if (_Is虚幻) return;
        if (_Is被定 == true) return;
        _FSM.OnUpdate();
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _Is追击中 = true;
            _Tsf_玩家 = collision.transform;
            _Is视野范围内 = true;
        }
    }
    /// <summary>
    /// Leaving only clears _Is视野范围内, so _Is追击中 and _Tsf_玩家 keep their values.
    /// </summary>
    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _Is视野范围内 = false;
        }
    }
    public virtual void ChangeState(TStateName state)
    {
        if (_Is死亡) return;
        _FSM.ChangeState(state);
    }

    /// <summary>
    /// The base reaction only flashes and pushes and leaves HP untouched. The push is along x, away
    /// from atk_Pos: an enemy at x 5, hit from x 3 with force 2, gets velocity (2.2, 0).
    /// </summary>
    public virtual void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        if (_Cor_受击变色 != null)
        {
            StopCoroutine(_Cor_受击变色);
        }
        _Cor_受击变色 = StartCoroutine(Cor_受击变色());
        _Rb2D.velocity = 1.1f * atk_击退力度 * new Vector2(transform.position.x > atk_Pos.x ? 1 : -1, 0);
    }

    protected IEnumerator Cor_受击变色()
    {
        _SR_Model.color = new Color(1, 0.5f, 0.5f);
        yield return wfsTime1;
        _SR_Model.color = new Color(1, 1, 1);
        _Cor_受击变色 = null;
    }

    public virtual void F_死亡_给玩家经验()
    {
        // Only enemies with a scene ID are recorded as dead, which the F_EnemyCanInit check in
        // Awake can then see.
        if (_EnemyInSceneID >= 0)
        {
            GameManager.Instance.F_EnemyDie(_EnemyStrID);
        }
        GameManager.Instance.F_获得经验(_Data._击杀经验值);
    }
    public virtual void F_定身(float 时间)
    {
        _Is被定 = true;
        _Rb2D.velocity = Vector2.zero;
        _Ani.speed = 0;
        _C_攻击判断.gameObject.SetActive(false);

        _GO_定身术特效.SetActive(true);
        // Copying the scale makes the effect face the same way, since facing is kept in the sign
        // of localScale.x.
        _GO_定身术特效.transform.localScale = transform.localScale;

        Invoke(nameof(F_定身结束), 时间);
    }

    public virtual void F_定身结束()
    {
        _Ani.speed = 1;
        _Is被定 = false;
        _GO_定身术特效.SetActive(false);
    }
}
