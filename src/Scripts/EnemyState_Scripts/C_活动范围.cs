/*
 * Returns a random point in a _范围-sized box centred here: the default 6 by 2 reaches ±3 and ±1.
 */
using UnityEngine;

public class C_活动范围 : MonoBehaviour
{
    [Header("以自身为中心的范围大小")]
    public Vector2 _范围 = new Vector2(6, 2);

    public Vector2 F_得到范围内随机点()
    {
        Vector2 center = transform.position;
        return center + new Vector2(Random.Range(-_范围.x, _范围.x) / 2f, Random.Range(-_范围.y, _范围.y) / 2f);
    }
}
