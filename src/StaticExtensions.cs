/*
 * Small list and vector helpers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class StaticExtensions
{
    public static void TryAddRange<T>(this List<T> lists, IEnumerable<T> its)
    {
        // Null or empty input is skipped.
        if (its == null || its.Count() == 0) return;
        lists.AddRange(its);
    }
    /// <summary>
    /// Returns the squared distance, the same value as Distance_2_2, with no square root.
    /// </summary>
    public static float Distance_2(this Vector2 v1, Vector2 v2)
    {
        float x_差的平方 = v2.x - v1.x;
        x_差的平方 *= x_差的平方;

        float y_差的平方 = v2.y - v1.y;
        y_差的平方 *= y_差的平方;

        return x_差的平方 + y_差的平方;
    }
    public static float Distance_2_2(this Vector2 v1, Vector2 v2)
    {
        return (v2 - v1).sqrMagnitude;
    }
    public static void RandOrder<T>(this List<T> list)
    {
        int l = list.Count;
        // A Fisher–Yates shuffle: slot i swaps with a random index in [i, l-1], since the int
        // Random.Range excludes its upper bound.
        for (int i = 0; i < l; i++)
        {
            // 生成一个随机索引
            int randomIndex = Random.Range(i, l);

            // 交换元素
            T temp = list[i];
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }
}
