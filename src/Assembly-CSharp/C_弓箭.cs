/*
 * A projectile flies along a given direction, damages the first opposing IBeAttack target tagged
 * "Player" that it touches, and then destroys itself. F_Init must be called right after
 * instantiation. OnTriggerEnter2D filters hits by tag, then by _阵营, then by the set of targets
 * already hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_弓箭 : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _RB2D;


    public int _阵营;
    public float _击退力度 = 5;
    public float _伤害 = 10;
    public float _僵直伤害;

    public Transform _Tsf_Model, _Tsf_影子;
    public Collider2D _Col2D;

    private float _speed = 20;

    /// <summary>
    /// Starts as an empty lambda, so the hit site can invoke it without a null check.
    /// </summary>
    public event System.Action _攻击命中回调 = () => { };
    public void F_Init(Vector2 dir, float 攻击力)
    {
        _Tsf_Model.right = dir;
        _Tsf_影子.right = dir;

        // With _speed 20, a unit-length dir gives 20 units per second.
        _RB2D.velocity = dir * _speed;
        _伤害 = 攻击力;
        // Schedules self-destruction after 5 seconds if nothing is hit first.
        Invoke(nameof(F_销毁), 5);
    }
    private void F_销毁()
    {
        GameObject.Destroy(gameObject);
    }

    HashSet<IBeAttack> _Hsah_本次受击人员 = new HashSet<IBeAttack>();

    private void OnEnable()
    {
        _Hsah_本次受击人员.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag != "Player")
        {
            return;
        }
        if (collision.TryGetComponent<IBeAttack>(out var beattack))
        {

            if (beattack._阵营 == _阵营)
            {
                return;
            }

            if (_Hsah_本次受击人员.Contains(beattack))
            {
                return;
            }

            _攻击命中回调();

            _Hsah_本次受击人员.Add(beattack);

            beattack?.BeAttack(_伤害, _僵直伤害, _击退力度 , transform.position , true);

            // The arrow is destroyed on its first accepted hit.
            GameObject.Destroy(gameObject);
        }
    }
   
}
