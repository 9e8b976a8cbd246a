/*
 * Asset holding enemy data. F_GetVal returns the first entry whose name matches. Otherwise it logs
 * an error and returns entry 0, and an empty list throws.
 */
using System.Collections.Generic;
using UnityEngine;


public class SO_Data_Enemy : ScriptableObject
{
    public List<ItemSO_Data_Enemy> _List_EnemyData;
    public ItemSO_Data_金池招式系数 _Data_金池招式系数;

    /// <summary>
    /// 找不到敌人 = _List_EnemyData[0]
    /// </summary>
    public ItemSO_Data_Enemy F_GetVal(string name)
    {
        foreach (var item in _List_EnemyData)
        {
            if(item._EnemyName == name)
            {
                return item;
            }
        }
        Debug.LogError("未找到<<" + name + ">>");
        return _List_EnemyData[0];
    }
}
