/*
 * Charge effect that shows only the stage object matching the player's bead count, starting at
 * stage 0 and following each bead change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player_蓄力特效 : MonoBehaviour
{
    public List<GameObject> _List_蓄力阶段特效; //0,1,2,3档

    public void F_Init(PlayerController pc)
    {
        F_豆子变化切换特效(0);
        //绑定UI事件相关
        pc._On_Curr豆子_Change += F_豆子变化切换特效;

    }

    public void F_豆子变化切换特效(int 豆子数量)
    {
        Debug.LogError($"豆子数量<<{豆子数量}");
        for (int i = 0; i < _List_蓄力阶段特效.Count; i++)
        {
            // A count outside the list range leaves every stage hidden.
            _List_蓄力阶段特效[i].SetActive(i == 豆子数量);
        }
    }
}
