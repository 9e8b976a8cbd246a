/*
 * Asset of player tuning values set in the inspector, grouped by header, with a per-level table of
 * stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class SO_Data_Player : ScriptableObject
{
    [Header("\n基础")]
    public int _初始等级 = 0;//初始默认等级
    [Header("\n葫芦")]
    public int _葫芦_数量;
    public float _葫芦_恢复;
    [Header("\n棍势伤害比例")]
    public float _棍势_一段;
    public float _棍势_二段;
    public float _棍势_三段;
    [Header("\n气力")]
    public float _气力_恢复速度;
    public float _气力_回转时间;
    [Header("\n等级数值")]
    public List<ItemSO_Data_Player_等级数值> _List_等级对应数值;


}
