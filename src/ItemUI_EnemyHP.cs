/*
 * Enemy health item that forwards health values to its embedded health bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUI_EnemyHP : ItemUIBase<ItemUI_EnemyHP>
{
    [SerializeField] ItemUI_生命值 _ItemUI_生命值;

    public void F_SetVal(float currVal,float maxVal)
    {
        _ItemUI_生命值.F_SetVal(currVal, maxVal);
    }
}
