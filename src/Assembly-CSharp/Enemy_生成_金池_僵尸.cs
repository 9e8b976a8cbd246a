/*
 * Zombie spawner. Start collects its direct children as spawn points, then detaches itself and
 * moves to the origin. F_生成一只僵尸 picks a random point, places a smoke effect there and instantiates
 * a zombie aimed at the given target.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Enemy_生成_金池_僵尸 : MonoBehaviour
{
    List<Transform> _List_生成点位;

    public Enemy_金池_僵尸 _金池僵尸Prefab;
    public GameObject _GO_烟雾特效Prefab;
    private void Start()
    {
        _List_生成点位 = new List<Transform>();
        foreach (Transform child in transform)
        {
            _List_生成点位.Add(child);
        }
        transform.parent = null;
        transform.position = Vector3.zero;
    }

    public void F_生成一只僵尸(Transform target, System.Action 死亡回调 = null)
    {
        // The int overload of Random.Range excludes the upper bound, so any child index can be
        // drawn. An empty list makes the index lookup throw.
        Transform pos = _List_生成点位[Random.Range(0, _List_生成点位.Count)];
        GameObject.Instantiate(_GO_烟雾特效Prefab, pos.position + new Vector3(0, 1, -3), Quaternion.identity);
        // The zombie receives the target and the optional death callback straight away through
        // F_SetTaget.
        GameObject.Instantiate(_金池僵尸Prefab, pos.position, Quaternion.identity).F_SetTaget(target, 死亡回调);
    }
}
