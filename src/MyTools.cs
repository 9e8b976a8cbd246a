/*
 * Computes points on quadratic Bezier arcs from a throw point to a target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


public static class MyTools
{
    public static Vector3 F_计算抛物线锚点和曲线Ease(Vector3 抛出点, Vector3 目标点, out Ease ease)
    {
        // From above, the anchor sits over the target and InCubic is used. Otherwise the midpoint
        // is raised by the height gap: (0,0) to (4,2) gives (2,3).
        Vector3 anchor = Vector3.Lerp(抛出点, 目标点, 0.5f);
        ease = Ease.OutSine;
        if (抛出点.y > 目标点.y)
        {
            anchor.x = 目标点.x;
            ease = Ease.InCubic;
        }
        else
        {
            anchor.y += Mathf.Abs(抛出点.y - 目标点.y);
        }
        return anchor;
    }
    public static Vector3[] F_抛物线路径(Vector3 抛出点, Vector3 锚点, Vector3 目标点, int 细节 = 10)
    {
        Vector3[] path = new Vector3[细节];
        for (int l = 0; l < 细节; l++)
        {
            // t runs from 0 to 1 inclusive, so 细节 must be at least 2.
            path[l] = MyTools.贝塞尔曲线(抛出点, 锚点, 目标点, l / (float)(细节 - 1));
        }
        return path;
    }
    public static Vector3 贝塞尔曲线(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float u = 1f - t;
        return u * u * p0 + 2f * t * u * p1 + t * t * p2;
    }
}
