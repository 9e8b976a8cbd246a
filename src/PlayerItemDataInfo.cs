/*
 * Serializable player progress: level, experience, incense map, bell flags, first-time and
 * tutorial flags, and a boss defeat list. The constructor sets the new-game defaults.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerItemDataInfo
{

    public int _Player等级;
    public float _Player经验;
    public int _上香地图ID;//上香
    public bool[] _钟1;//小道

    public bool _第一次进场景;
    public bool _第一次打坐;
    public bool _教程_场景1教程;
    public bool _教程_定身术教程;

    /// <summary>
    /// Each new record lists two bosses, neither defeated. Lookups elsewhere go by _BossName.
    /// </summary>
    public List<PlayerItemDataInfo_Boss击败记录> _List_Name_Bool = new List<PlayerItemDataInfo_Boss击败记录>()
    {
        new PlayerItemDataInfo_Boss击败记录
        {
            _BossName = "幽魂" , _已击败 = false
        },
        new PlayerItemDataInfo_Boss击败记录
        {
            _BossName = "金池长老" , _已击败 = false
        },
    };

    public PlayerItemDataInfo()
    {
        _Player等级 = 0;
        _Player经验 = 0;
        // -1 is the starting incense map ID, set before any incense point is chosen.
        _上香地图ID = -1;
        // Three flags, all false by default.
        _钟1 = new bool[3];//钟1

        _第一次进场景 = true;//第一次进场景
        _第一次打坐 = true;//第一次打坐
        _教程_场景1教程 = false;
        _教程_定身术教程 = false;
    }
}

[System.Serializable]
public class PlayerItemDataInfo_Boss击败记录
{
    public string _BossName;
    public bool _已击败;
}
