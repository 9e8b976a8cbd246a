/*
 * Breakable jar. Any BeAttack call disables its collider and starts a coroutine that plays the
 * break animation and sound and reports the jar to GameManager through F_EnemyDie. It then rolls a
 * 40% chance to show the 灵蕴 child and grant 5 experience, and destroys itself 3.1 s after the hit.
 * When _EnemyInSceneID is 0 or more, Awake builds an ID from the current scene ID and that number,
 * and deactivates the jar when GameManager.F_EnemyCanInit returns false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Enemy_罐子1 : MonoBehaviour , IBeAttack
{
    /// <summary>
    /// The faction is fixed at 2. Assignments are ignored and only log an error.
    /// </summary>
    public int  _阵营
    {
        get => 2;
        set
        {
            Debug.LogError("？？？？？");
        }
    }
    public Vector2 _BeAttack_Pos { get; set; }
    public float _BeAttack_击退力度 { get; set; }
    private void Awake()
    {
        // Example: scene ID 3 and _EnemyInSceneID 7 give the ID 罐子-3-7.
        if(_EnemyInSceneID >= 0)
        {
            _EnemyStrID = string.Format("罐子-{0}-{1}",
            MySceneManager.Instance.F_GetCurrSceneID(), _EnemyInSceneID);
            if (!GameManager.Instance.F_EnemyCanInit(_EnemyStrID))
            {
                gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// With the default -1 no ID is built, so _EnemyStrID stays null when it is passed to
    /// F_EnemyDie.
    /// </summary>
    public int _EnemyInSceneID = -1;
    private string _EnemyStrID;

    private GameObject _GO_灵蕴;
    private Animator _Ani;
    private Collider2D _Co2D;
    public AudioClip _AudioC_打碎罐子;
    public AudioClip _AudioC_收集灵韵;
    private void Start()
    {
        _Ani = GetComponent<Animator>();
        _GO_灵蕴 = transform.Find("C_灵蕴").gameObject;
        _Co2D = GetComponent<Collider2D>();
    }
    public void BeAttack(float atk_生命, float atk_僵直, float atk_击退力度, Vector2 atk_Pos, bool atk_Is远程 = false)
    {
        // Disabling the collider stops further collision-based hits from reaching the jar.
        _Co2D.enabled = false;

        StartCoroutine(Cor_破碎());
    }


    private IEnumerator Cor_破碎()
    {
        _Ani.Play("破碎");

        AudioManager.Instance.F_Play_SFX(_AudioC_打碎罐子);
        GameManager.Instance.F_EnemyDie(_EnemyStrID);


        yield return new WaitForSeconds(0.1f);
        // The roll happens 0.1 s after the break. On success the effect, sound and 5 experience
        // come together.
        if (Random.value < 0.4f)
        {
            _GO_灵蕴.SetActive(true);
            AudioManager.Instance.F_Play_SFX(_AudioC_收集灵韵);
            GameManager.Instance.F_获得经验(5);

        }
        yield return new WaitForSeconds(3);


        GameObject.Destroy(gameObject);
    }
}
