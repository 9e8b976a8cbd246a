/*
 * Base for UI items placed at world positions. F_Init caches the CanvasGroup, RectTransform and
 * main camera and returns the instance as its concrete type, so a creation call can chain straight
 * into setup. F_Init must run before F_SetPos or any visibility change, because both use the
 * cached components.
 */
using UnityEngine;

/// <summary>
/// 什么是ItemUI？
/// 也就是挂在WorldCanvas上的UI（有别于挂在ScreenCanvas上的UI）
/// 
/// PS:
///1、用这个base封装的类，
///要想限制其不适用的场合
///就要留意public修饰词
/// </summary>
public abstract class ItemUIBase<T> : MonoBehaviour where T : ItemUIBase<T>
{
    protected CanvasGroup _CG;
    protected bool _m可见性;
    public bool _可见性
    {
        get 
        {
            return _m可见性;
        }
        set
        {
            // Only an actual change writes alpha; F_Init sets the flag true without touching
            // alpha, so assigning true right after init does nothing.
            if(value != _m可见性)
            {
                if(value)
                {
                    _CG.alpha = 1;
                }
                else
                {
                    _CG.alpha = 0;
                }
                _m可见性 = value;
            }
        }
    }
    protected Camera _MainCamera;
    private RectTransform _RTsf;

    public T F_Init()
    {
        _CG = GetComponent<CanvasGroup>();
        _RTsf = GetComponent<RectTransform>();
        _m可见性 = true;
        _MainCamera = Camera.main;
        return this as T;
    }

    /// <summary>
    /// Converts the world point through the cached camera and places the item at the resulting
    /// screen position.
    /// </summary>
    public void F_SetPos(Vector2 Pos)
    {
        //世界空间 转屏幕空间
        _RTsf.position = _MainCamera.WorldToScreenPoint(Pos);
    }
}
