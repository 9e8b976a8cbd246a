/*
 * Drives the player character: it keeps the stats behind clamping properties that raise change
 * events, and it routes each input action to the current state of a finite state machine. Awake
 * first gets the child components, then loads level-based numbers from MyDataManager, then builds
 * every state and enters 正常移动; the states need the components, so this order matters. Update
 * counts down the combo window, ticks the FSM, and refills 气力 once the delay set by the last 气力
 * write has run out. BeAttack settles each hit in a fixed order, using the public flags at the
 * bottom of the class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Implements IBeAttack through BeAttack, _BeAttack_Pos, _BeAttack_击退力度 and _阵营.
/// </summary>
public class PlayerController : MonoBehaviour, IBeAttack
{
    /// <summary>
    /// Key bindings are const, so they are fixed at compile time and never serialized.
    /// </summary>
    [Header("键位")]
    [HideInInspector]
    public const KeyCode _Key_交互 = KeyCode.E;
    [HideInInspector]
    public const KeyCode _Key_饮酒 = KeyCode.R;
    [HideInInspector]
    public const KeyCode _Key_定身 = KeyCode.U;
    [HideInInspector]
    public const KeyCode _Key_跳跃 = KeyCode.I;
    [HideInInspector]
    public const KeyCode _Key_棍花 = KeyCode.O;
    [HideInInspector]
    public const KeyCode _Key_轻棍 = KeyCode.J;
    [HideInInspector]
    public const KeyCode _Key_重棍 = KeyCode.K;
    [HideInInspector]
    public const KeyCode _Key_翻滚 = KeyCode.L;
    [Header("音效")]
    public AudioClip _AudioC_轻击;
    public AudioClip _AudioC_重击;
    public AudioClip _AudioC_定身;
    public AudioClip _AudioC_蓄力时;
    public AudioClip _AudioC_蓄力加豆子时;
    public AudioClip _AudioC_喝药时;
    public AudioClip _AudioC_升级;
    public AudioClip _AudioC_跳跃;
    public AudioClip _AudioC_完美闪避1;
    public AudioClip _AudioC_完美闪避2;
    public AudioClip _AudioC_死亡;
    public AudioClip _AudioC_力竭;
    /// <summary>
    /// Plays the clip once as a sound effect through AudioManager; the 重击 method below works the
    /// same way.
    /// </summary>
    public void F_Ani_Paly_AudioC_轻击()
    {
        AudioManager.Instance.F_Play_SFX(_AudioC_轻击);
    }
    public void F_Ani_Paly_AudioC_重击()
    {
        AudioManager.Instance.F_Play_SFX(_AudioC_重击);
    }

    [Header("------------")]
    [HideInInspector]
    public Rigidbody2D _Rb2D;
    [HideInInspector]
    public Transform _Tsf_Body;
    [HideInInspector]
    public Animator _Ani;
    [HideInInspector]
    public float _CurrHeight;
    [HideInInspector]
    public C_攻击判断 _C_攻击判断;
    [HideInInspector]
    public Transform _Tsf_Model;
    public GameObject _GO_完美闪避残影Prefab;
    public GameObject _GO_蓄力特效;

    //----------状态属性
    private FSM<StateType_Player, PlayerStateBase> _FSM;
    //动画数据
    public Dictionary<string, float> _Dict_AniName_time;
    //移动向量
    private Vector2 _mDir;
    /// <summary>
    /// 朝向
    /// </summary>
    public bool _朝向右边 = true;
    /// <summary>
    /// 精灵
    /// </summary>
    public SpriteRenderer _SR_Model;
    public SpriteRenderer _SR_影子;

    [HideInInspector]
    public bool _Is死亡;
    [HideInInspector]
    public ParticleSystem _PS_识破特效;

    //定身术
    [SerializeField]
    private float _定身术CD = 20f;
    private bool _mIsOk_定身术 = true;
    /// <summary>
    /// Setting this to false shows the cooldown in the UI and restarts the timer. Setting it to
    /// true only sets the flag and leaves any running timer alone, so that timer will set it to
    /// true again later.
    /// </summary>
    public bool _isOk_定身术
    {
        get { return _mIsOk_定身术; }
        set
        {
            _mIsOk_定身术 = value;
            if (!_mIsOk_定身术)
            {
                GameManager.Instance.F_UI_定身术CD(_定身术CD);
                F_设置定身术CD(_定身术CD);
            }
        }
    }
    /// <summary>
    /// The coroutine runs on GameManager.Instance, so it must also be stopped there. Restarting
    /// keeps only one timer pending: a call at t=0 and another at t=5, both with 20, reset the flag
    /// at t=25.
    /// </summary>
    public void F_设置定身术CD(float time)
    {
        if (_Cor_设置定身术CD != null)
        {
            GameManager.Instance.StopCoroutine(_Cor_设置定身术CD);
        }
        _Cor_设置定身术CD = GameManager.Instance.StartCoroutine(Cor_设置定身术CD(time));
    }

    public I定身术 _定身目标;
    private Coroutine _Cor_设置定身术CD;
    /// <summary>
    /// Writes the backing field directly, not the property, so the reset does not start another
    /// cooldown.
    /// </summary>
    public IEnumerator Cor_设置定身术CD(float time)
    {
        yield return new WaitForSeconds(time);
        _Cor_设置定身术CD = null;
        _mIsOk_定身术 = true;
    }

    [HideInInspector]
    public bool _Is免疫远程;

    public StateType_Player 当前状态_仅显示;

    //玩家相关属性
    [Header("玩家相关属性,测试可见")]
    [SerializeField]
    public int _mMax等级;
    [SerializeField]
    private int _mCurr等级;
    [SerializeField]
    private float _mMax生命;
    [SerializeField] private float _mCurr生命;
    [SerializeField] private float _mMax气力;
    [SerializeField] private float _mCurr气力;
    [SerializeField] private float _气力回转timer;
    [SerializeField] private float _m攻击力;
    /// <summary>
    /// Multiplied by 10 while GameManager._10倍攻击 is on, for example 12 becomes 120.
    /// </summary>
    public float _攻击力 { get => _m攻击力 * (GameManager._10倍攻击 ? 10 : 1); }
    public float _Max生命 { get => _mMax生命; }
    [SerializeField] private float _mMax蓄力;
    [SerializeField] private float _mCurr蓄力;
    private int _mCurr豆子;
    [SerializeField]
    public float _mMax下一级所需经验;
    [SerializeField]
    private float _mCurr经验;
    [SerializeField]
    private int _mMax酒;
    [SerializeField]
    private int _mCurr酒;
    public float _葫芦_恢复 { get => _m葫芦_恢复; }
    [SerializeField]
    private float _m葫芦_数量;
    [SerializeField]
    private float _m葫芦_恢复;

    [SerializeField]
    private float _m棍势_一段;
    [SerializeField]
    private float _m棍势_二段;
    [SerializeField]
    private float _m棍势_三段;
    [SerializeField]
    private float _m气力_恢复速度;
    [SerializeField]
    private float _m气力_回转时间;
    public float _蓄力额外速度 { get; set; }
    public Vector2 _BeAttack_Pos { get; set; }
    public float _BeAttack_击退力度 { get; set; }
    /// <summary>
    /// Always reports 1; any assignment is thrown away and only logs an error.
    /// </summary>
    public int _阵营 { get => 1; set => UnityEngine.Debug.LogError("WTF??????"); }
    public Vector2 _Dir => _mDir;

    //die
    public event Action _On_Die = () => { };

    //等级
    public event Action<int> _On_Curr等级_Change = (int val) => { };

    //角色生命事件
    public event Action<float, float> _On_Curr生命_Change = (float curr, float max) => { };

    //气势
    public event Action<float, float> _On_Curr气力_Change = (float curr, float max) => { };

    //蓄力
    public event Action<float, float> _On_Curr蓄力_Change = (float curr, float max) => { };
    /// <summary>
    /// 当前豆子数
    /// </summary>
    public event Action<int> _On_Curr豆子_Change = (int val) => { };


    /// <summary>
    /// 角色经验变化事件
    /// </summary>
    public event Action<float, float, float> _On_Curr经验_Change = (float curr, float max, float step) => { };
    /// <summary>
    /// 当前酒数量
    /// </summary>
    public event Action<float, float> _On_Curr酒_Change = (float curr, float max) => { };
    /// <summary>
    /// MyDataManager._玩家等级 is written before F_初始化属性(true) because that method reads the level back
    /// from there. Each set also refills 生命 and 气力 and plays the level-up sound, even when the
    /// value does not change.
    /// </summary>
    public int _Curr等级
    {
        get { return _mCurr等级; }
        set
        {
            _mCurr等级 = Mathf.Clamp(value, 0, _mMax等级);
            MyDataManager.Instance._玩家等级 = _mCurr等级;

            F_初始化属性(true);
            _On_Curr等级_Change(_mCurr等级);

            AudioManager.Instance.F_Play_SFX(_AudioC_升级);
        }
    }

    /// <summary>
    /// With GameManager._无限酒 the getter reports the maximum, but the setter still clamps and stores
    /// the real count in [0, _mMax酒].
    /// </summary>
    public int _Curr酒
    {
        get { if (GameManager._无限酒) return _mMax酒; else return _mCurr酒; }
        set
        {
            _mCurr酒 = value;
            _mCurr酒 = Mathf.Clamp(_mCurr酒, 0, _mMax酒);
            _On_Curr酒_Change(_mCurr酒, _mMax酒);
        }
    }

    /// <summary>
    /// Under GameManager._无敌, any write, damage included, becomes full 生命. The lower bound is
    /// -float.Epsilon, so death checks compare against float.Epsilon: 30 - 50 stores -ε, not -20.
    /// </summary>
    public float _Curr生命
    {
        get { return _mCurr生命; }
        set
        {
            if (GameManager._无敌) { value = _mMax生命; }
            _mCurr生命 = value;
            _mCurr生命 = Mathf.Clamp(_mCurr生命, -float.Epsilon, _mMax生命);
            _On_Curr生命_Change(_mCurr生命, _mMax生命);
        }
    }
    /// <summary>
    /// Any write restarts the regen delay, so spending 气力 and setting it to its own value both
    /// postpone Update's refill by _m气力_回转时间.
    /// </summary>
    public float _Curr气力
    {
        get { return _mCurr气力; }
        set
        {
            if (GameManager._无限气力) { value = _mMax气力; }
            _mCurr气力 = value;
            _气力回转timer = _m气力_回转时间;
            _mCurr气力 = Mathf.Clamp(_mCurr气力, -float.Epsilon, _mMax气力);
            _On_Curr气力_Change(_mCurr气力, _mMax气力);
        }
    }
    /// <summary>
    /// When 蓄力 reaches its max and the 豆子 count is below the cap, the count goes up, which also
    /// raises _mMax蓄力 to the next tier. 蓄力 then drops to 0 unless the new count reached the cap; in
    /// that case it stays full. Example at cap 2: a full 一段 gives 豆子 1 and 蓄力 0 toward 二段, and a
    /// full 二段 gives 豆子 2 with the bar left full.
    /// </summary>
    public float _Curr蓄力
    {
        get { return _mCurr蓄力; }
        set
        {
            _mCurr蓄力 = value;
            _mCurr蓄力 = Mathf.Clamp(_mCurr蓄力, -float.Epsilon, _mMax蓄力);
            // _Curr豆子 is read through its getter, so under GameManager._无限豆子 the comparison uses
            // 2.
            if(_mCurr蓄力 + float.Epsilon >= _mMax蓄力 && _Curr豆子 != F_获取当前豆子上限())
            {
                _Curr豆子++;    
                if(_Curr豆子!= F_获取当前豆子上限())
                {
                    _mCurr蓄力 = 0f;
                }
            }
            _On_Curr蓄力_Change(_mCurr蓄力, _mMax蓄力);
        }
    }
    /// <summary>
    /// The setter returns early when the value equals the stored count, then clamps it to [0, cap]
    /// and picks the 蓄力 tier for the new count. A count of 3 matches no branch, so the previous
    /// tier stays. The getter reports 2 under GameManager._无限豆子.
    /// </summary>
    public int _Curr豆子
    {
        get { if (GameManager._无限豆子) { return 2; } else { return _mCurr豆子; } }
        set
        {
            if (_mCurr豆子 == value) return;
            _mCurr豆子 = value;
            int maxVal = F_获取当前豆子上限();
            _mCurr豆子 = Mathf.Clamp(_mCurr豆子, 0, maxVal);
            if (_mCurr豆子==0)
            {
                _mMax蓄力 = _m棍势_一段;
            }
            else if(maxVal>1 && _mCurr豆子 ==1)
            {
                _mMax蓄力 = _m棍势_二段;
            }
            else if (maxVal > 2 && _mCurr豆子 == 2)
            {
                _mMax蓄力 = _m棍势_三段;
            }
            _On_Curr豆子_Change(_mCurr豆子);
        }
    }

    /// <summary>
    /// The cap depends on level: level 6 and above gives 3, levels 3 to 5 give 2, and lower levels
    /// give 1.
    /// </summary>
    private int F_获取当前豆子上限()
    {
        if (_Curr等级 >= 6)
        {
            return 3;
        }
        if (_Curr等级 >= 3)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Nothing is gained at the max level. A call can raise the level by at most one, and any
    /// surplus carries over: with 100 needed, 90 + 30 stores 20 and levels up. The level change
    /// reloads _mMax下一级所需经验 before the event fires. Every call then saves the experience.
    /// </summary>
    public void F_增加经验(float val)
    {
        if (_Curr等级 == _mMax等级)
        {
            return;
        }

        _mCurr经验 += val;
        if (_mCurr经验 >= _mMax下一级所需经验)
        {
            Debug.LogError($"======升级======");
            _mCurr经验 -= _mMax下一级所需经验;
            _Curr等级++;
            //升级
        }
        _On_Curr经验_Change(_mCurr经验, _mMax下一级所需经验, val);

        //数据写入
        MyDataManager.Instance._PlayerData._Player经验 = _mCurr经验;
        MyDataManager.Instance.F_保存数据();
    }

    /// <summary>
    /// The handler added here zeroes velocity on a scene switch; F_初始化状态 adds a second handler for
    /// the same event.
    /// </summary>
    private void Awake()
    {
        F_初始化组件();
        F_初始化属性();
        F_初始化状态();

        //事件注册
        MySceneManager.Instance._event_触发切换场景 += () =>
        {
            _Rb2D.velocity = Vector2.zero;
        };
    }

    /// <summary>
    /// The child objects 识破特效, 攻击判断1, Body and Model must exist. transform.Find returns null for a
    /// missing child, and the GetComponent call on it would throw.
    /// </summary>
    void F_初始化组件()
    {
        _Rb2D = GetComponent<Rigidbody2D>();
        _Ani = GetComponent<Animator>();
        _PS_识破特效 = transform.Find("识破特效").GetComponent<ParticleSystem>();
        _C_攻击判断 = transform.Find("攻击判断1").GetComponent<C_攻击判断>();
        _Tsf_Body = transform.Find("Body");
        _Tsf_Model = transform.Find("Model");

        _Dict_AniName_time = new();
        _FSM = new();
        _GO_蓄力特效.GetComponent<Player_蓄力特效>().F_Init(this);

        // Gives the attack hitbox this player's side, 1.
        _C_攻击判断._阵营 = _阵营;

        

    }
    /// <summary>
    /// Each level is an index into _List_等级对应数值, so the max level is Count-1. Refills 酒, 生命 and 气力.
    /// When 游戏中升级 is true, the 豆子 count and the stored experience are kept.
    /// </summary>
    public void F_初始化属性(bool 游戏中升级 = false)
    {
        SO_Data_Player 玩家数据 = MyDataManager.Instance._Data_玩家基础;
        _mMax等级 = 玩家数据._List_等级对应数值.Count-1;
        _mCurr等级 = MyDataManager.Instance._玩家等级;
        _mCurr等级 = Mathf.Clamp(_mCurr等级, 0, _mMax等级);
        _mMax酒 = 玩家数据._葫芦_数量;
        _mCurr酒 = _mMax酒;
        _m葫芦_恢复 = 玩家数据._葫芦_恢复;
        _m棍势_一段 = 玩家数据._棍势_一段;
        _m棍势_二段 = 玩家数据._棍势_二段;
        _m棍势_三段 = 玩家数据._棍势_三段;
        _m气力_恢复速度 = 玩家数据._气力_恢复速度;
        _m气力_回转时间 = 玩家数据._气力_回转时间;

        ItemSO_Data_Player_等级数值 等级数据 = 玩家数据._List_等级对应数值[_mCurr等级];

        // Max 生命 is the level's value multiplied by GameManager._已三连.
        _mMax生命 = 等级数据._生命 * GameManager._已三连;
        _mCurr生命 = _mMax生命;
        _mMax气力 = 等级数据._气力;
        _mCurr气力 = _mMax气力;
        _m攻击力 = 等级数据._攻击力;
        _蓄力额外速度 = 等级数据._蓄力额外速度;
        _mMax下一级所需经验 = 等级数据._下一级所需经验;
        // Picks the tier for the current 豆子 count, limited by the cap. For example, count 1 at
        // level 0 has cap 1, so index 0 gives 一段.
        _mMax蓄力 = new[] { _m棍势_一段, _m棍势_二段, _m棍势_三段 }[Mathf.Clamp(_mCurr豆子, 0, F_获取当前豆子上限() - 1)];
        _mCurr蓄力 = 0;
        // The self-assignment runs the clamp and raises the 酒 event.
        _Curr酒 = _Curr酒;
        if (!游戏中升级)
        {
            _Curr蓄力 = 0;
            // When the count is already 0 the setter returns at once, so this line relies on the
            // tier chosen above.
            _Curr豆子 = 0;
            _mCurr经验 = MyDataManager.Instance._PlayerData._Player经验;
            Debug.LogError($"_Player经验<<{MyDataManager.Instance._PlayerData._Player经验}");
            Debug.LogError($"_Player经验<<{_mCurr经验}");
        }

        //相关属性初始化
        _Curr生命 = _Curr生命;
        _Curr气力 = _Curr气力;
        _On_Curr酒_Change(_Curr酒, _Curr酒);
        _On_Curr生命_Change(_mCurr生命, _mMax生命);
        _On_Curr气力_Change(_mCurr气力, _mMax气力);
        _On_Curr蓄力_Change(_mCurr蓄力, _mMax蓄力);
        _On_Curr豆子_Change(_mCurr豆子);

        _On_Curr等级_Change(_mCurr等级);
        _On_Curr蓄力_Change(_mCurr蓄力, _mMax蓄力);
        _On_Curr经验_Change(_mCurr经验, _mMax下一级所需经验, -1);
    }

    /// <summary>
    /// Stores each animation clip's length under its name; TryAdd keeps the first clip when two
    /// share a name. Each state gets this controller through Init.
    /// </summary>
    void F_初始化状态()
    {
        //玩家状态初始化
        foreach (var clip in _Ani.runtimeAnimatorController.animationClips)
        {
            _Dict_AniName_time.TryAdd(clip.name, clip.length);
            Debug.Log($"{clip.name}=={clip.length}");
        }

        _FSM.states = new()
        {
            { StateType_Player.正常移动,new PlayerState_正常移动().Init(this)},
            { StateType_Player.轻棍1,new PlayerState_轻棍1().Init(this)},
            { StateType_Player.轻棍2, new PlayerState_轻棍2().Init(this)},
            { StateType_Player.轻棍3, new PlayerState_轻棍3().Init(this)},
            { StateType_Player.棍花,new PlayerState_棍花().Init(this)},
            { StateType_Player.破棍式,new PlayerState_破棍式().Init(this)},
            { StateType_Player.斩棍式,new PlayerState_斩棍式().Init(this)},
            { StateType_Player.跳跃,new PlayerState_跳跃().Init(this)},
            { StateType_Player.受击, new PlayerState_受击().Init(this)},
            { StateType_Player.跳跃重击, new PlayerState_跳跃重击().Init(this)},
            { StateType_Player.翻滚, new PlayerState_翻滚().Init(this)},
            { StateType_Player.完美闪避, new PlayerState_完美闪避().Init(this)},
            { StateType_Player.蓄力, new PlayerState_蓄力().Init(this)},
            { StateType_Player.释放蓄力, new PlayerState_释放蓄力().Init(this)},
            { StateType_Player.喝酒, new PlayerState_喝酒().Init(this)},
            { StateType_Player.定身术, new PlayerState_定身术().Init(this)},
            { StateType_Player.死亡, new PlayerState_死亡().Init(this)},
            { StateType_Player.打坐, new PlayerState_打坐().Init(this)},

        };
        // Copies each new state into 当前状态_仅显示 so it can be seen in the Inspector.
        _FSM.OnStateChange += (old, cur) => { 当前状态_仅显示 = cur; };
        //有限状态机初始化
        ChangeState(StateType_Player.正常移动);
        //事件注册
        MySceneManager.Instance._event_触发切换场景 += F_触发切换场景;

    }

    /// <summary>
    /// Does nothing while in 死亡. Otherwise it sets _能保留豆子 and forces 正常移动 without the 气力 check.
    /// </summary>
    void F_触发切换场景()
    {
        if (_FSM.currStateName == StateType_Player.死亡) { return; }
        _能保留豆子 = true;
        ChangeToState(StateType_Player.正常移动);
    }

    public void F_打坐(Vector2 pos)
    {
        transform.position = pos;
        ChangeToState(StateType_Player.打坐);
    }

    /// <summary>
    /// Switches directly, skipping the 气力 check in ChangeState.
    /// </summary>
    public void ChangeToState(StateType_Player state)
    {
        _FSM.ChangeState(state);
    }
    /// <summary>
    /// Does not spend 气力; it only compares it with the target state's _气力消耗. If 气力 is too low, it
    /// plays the 力竭 sound (except when the target is 正常移动) and falls back to 正常移动. An unregistered
    /// state also falls back to 正常移动.
    /// </summary>
    public void ChangeState(StateType_Player state)
    {
        if (_FSM.states.TryGetValue(state, out var val))
        {
            if (_Curr气力 < val._Data_Player招式_系数._气力消耗)
            {
                Debug.LogError($"气力不足，无法切换:" + state);
                if (state != StateType_Player.正常移动)
                    AudioManager.Instance.F_Play_SFX(_AudioC_力竭);
                _FSM.ChangeState(StateType_Player.正常移动);
                return;
            }
            _FSM.ChangeState(state);
        }
        else
        {
            Debug.LogError($"无法切换到:" + state);
            _FSM.ChangeState(StateType_Player.正常移动);
        }
    }

    private void Update()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;

        // When the combo window runs out, the next light attack starts again from 轻棍1.
        if (_State_攻击连段_判定Timer > 0)
        {
            _State_攻击连段_判定Timer -= Time.deltaTime;
            if (_State_攻击连段_判定Timer <= 0)
            {
                _State_攻击连段_判定 = StateType_Player.轻棍1;
            }
        }
        _FSM.OnUpdate();
        // The refill writes the backing field, not _Curr气力, so regenerating does not restart its
        // own delay. At speed 20 and a frame of 0.02 s, each frame adds 0.4.
        if (_气力回转timer <= 0)
        {
            if (_mCurr气力 < _mMax气力)
            {
                _mCurr气力 += Time.deltaTime * _m气力_恢复速度;
                _mCurr气力 = Mathf.Clamp(_mCurr气力, 0, _mMax气力);
                _On_Curr气力_Change(_mCurr气力, _mMax气力);
            }
        }
        else
        {
            _气力回转timer -= Time.deltaTime;
        }
    }

    /// <summary>
    ///  根据输入输入移动
    /// </summary>
    /// <param name="speed">速度</param>
    /// <returns>是否正在移动</returns>
    public bool F_PlayerMove(float speed, bool can转向 = true)
    {
        //直接对刚体赋予速度
        float 横向 = InputContrl.Horizontal;
        // The vertical input is halved before normalizing, which only changes diagonals: (1, 0.5)
        // becomes about (0.894, 0.447), while pure vertical input is normalized back to full
        // length.
        float 纵向 = InputContrl.Vertical / 2f;
        _mDir = new Vector2(横向, 纵向).normalized;
        // Lerp with t = deltaTime*20 moves velocity about a third of the way per frame at 60 fps,
        // and snaps fully once a frame lasts 0.05 s or longer.
        _Rb2D.velocity = Vector2.Lerp(_Rb2D.velocity, speed * _mDir, Time.deltaTime * 20);
        if (can转向)
            F_玩家转向(横向);
        if (横向 != 0 || 纵向 != 0)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Turns by mirroring the whole transform, children included; x == 0 keeps the current facing.
    /// </summary>
    public void F_玩家转向(float x)
    {
        if (x > 0 && !_朝向右边)
        {
            _朝向右边 = true;
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (x < 0 && _朝向右边)
        {
            _朝向右边 = false;
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// The checks run in order: ranged immunity, 识破, perfect dodge, then damage. Ranged immunity
    /// costs 5 气力 through the setter, which also restarts the regen delay. If _可以受击 is false, the
    /// hit does nothing.
    /// </summary>
    public void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;

        if (_Is免疫远程 && atk_Is远程)
        {
            _Curr气力 -= 5;
            return;
        }

        // Hit position and knockback are stored before the 识破 and dodge checks, so even a hit with
        // no damage leaves them set.
        _BeAttack_Pos = atk_Pos;
        _BeAttack_击退力度 = atk_击退力度;

        if (_可以识破)
        {
            _PS_识破特效.Play();
            _成功识破 = true;
            return;
            //识破啦
        }
        if (_触发完美闪避)
        {
            // Goes through the 气力 check, so with too little 气力 this lands in 正常移动, though the 豆子
            // is still gained.
            ChangeState(StateType_Player.完美闪避);
            _Curr豆子++;
            return;
        }
        if (_可以受击)
        {
            if (_释放蓄力状态)
            {
                // During 释放蓄力 only 40% of the damage lands (50 becomes 20), and the player stays
                // in the current state unless the hit kills.
                _Curr生命 -= atk_生命 * 0.4f;
                if (_Curr生命 <= float.Epsilon)
                {
                    ChangeState(StateType_Player.死亡);
                    _On_Die();
                    return;
                }
            }
            else
            {
                _Curr生命 -= atk_生命;
                if (_Curr生命 > float.Epsilon)
                {
                    //进入受击状态
                    ChangeState(StateType_Player.受击);
                }
                else
                {
                    ChangeState(StateType_Player.死亡);
                    _On_Die();
                }
            }
        }
    }


    //-------------------动作触发
    public void F_喝酒()
    {
        // Each action entry below uses the same guard as Update and leaves the response to the
        // current state object, so one key can do different things in different states.
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_喝酒();
    }

    public void F_棍花Down()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_棍花Down();
    }

    public void F_棍花Up()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_棍花Up();
    }

    public void F_跳跃()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_跳跃();
    }

    public void F_轻攻击()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_轻攻击();
    }

    public void F_重攻击Down()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_重攻击Down();
    }
    
    public void F_重攻击Up()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_重攻击Up();
    }

    public void F_翻滚()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_翻滚();
    }

    public void F_定身术()
    {
        if (_Is死亡 || GameManager._暂停游戏 || !GameManager._CanPlay)
            return;
        _FSM.currState.F_定身术();
    }


    /// <summary>
    /// The light-attack step the combo continues from; Update resets it to 轻棍1 when
    /// _State_攻击连段_判定Timer runs out.
    /// </summary>
    public StateType_Player _State_攻击连段_判定 = StateType_Player.轻棍1;
    public float _State_攻击连段_判定Timer = 0;
    public int _释放豆子 = 0;
    /// <summary>
    /// While false, BeAttack ignores hits that get past 识破 and perfect dodge.
    /// </summary>
    public bool _可以受击 = true;
    /// <summary>
    /// While true, BeAttack turns hits into a perfect dodge and grants a 豆子.
    /// </summary>
    public bool _触发完美闪避 = false;
    public bool _释放蓄力状态 = false;
    public bool _可以识破 = false;
    /// <summary>
    /// Set to true on each scene switch in F_触发切换场景.
    /// </summary>
    public bool _能保留豆子 = false;
    /// <summary>
    /// BeAttack sets this to true on a 识破; this class never clears it.
    /// </summary>
    public bool _成功识破 = false;
}
