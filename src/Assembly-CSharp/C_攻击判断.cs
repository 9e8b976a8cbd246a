/*
 * Deals at most one hit per target: an IBeAttack of another _阵营 entering this 2D trigger first
 * fires _攻击命中回调, then gets BeAttack with the damage values and this object's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class C_攻击判断 : MonoBehaviour
{
    public int _阵营;
    public float _击退力度 = 5;
    public float _伤害 = 10;
    public float _僵直伤害;

    public event System.Action _攻击命中回调 = () => { };

    HashSet<IBeAttack> _Hsah_本次受击人员 = new HashSet<IBeAttack>();

    private void OnEnable()
    {
        // Re-enabling starts a new attack, so targets hit before can be hit again.
        _Hsah_本次受击人员.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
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

            beattack.BeAttack(_伤害, _僵直伤害, _击退力度, transform.position);
        }
    }
}
