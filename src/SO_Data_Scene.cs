/*
 * Scene lookup data: map names whose list index is the map ID, two-way links between teleport
 * points, teleport coordinates, and temple coordinates. Every lookup is a linear scan that returns
 * the first match.
 */
using System.Collections.Generic;
using UnityEngine;


public class SO_Data_Scene : ScriptableObject
{
    public List<string> _List_MapName;//关卡名字
    public List<Data_SceneLink> _List_SceneLink;//传送的关卡
    public List<Data_SceneLinkPoint> _List_SceneLinkPoint;//关卡传送点的坐标
    public List<Data_Scene_土地庙> _List_关卡ID_土地庙Pos;//上香点

    /// <summary>
    /// The map ID is the name's index, so with names ["A","B"], "B" gives ID 1. An unknown name
    /// gives (-1, -1).
    /// </summary>
    public (int, int) F_GetSceneLink(string currMapName, int curr传送点ID)
    {
        int id = _List_MapName.IndexOf(currMapName);
        if (id == -1)
        {
            return (-1, -1);
        }
        else
        {
            return F_GetSceneLink(id, curr传送点ID);
        }
    }
    /// <summary>
    /// Links work both ways: an entry with side 1 = (0,2) and side 2 = (1,0) answers the query
    /// (1,0) with (0,2), and the query (0,2) with (1,0). (-1, -1) means no link.
    /// </summary>
    public (int, int) F_GetSceneLink(int currMapID, int curr传送点ID)
    {
        foreach (var item in _List_SceneLink)
        {
            if (item._1_MapID == currMapID && item._1_传送点ID == curr传送点ID)
            {
                return ( item._2_MapID, item._2_传送点ID);
            }
            if (item._2_MapID == currMapID && item._2_传送点ID == curr传送点ID)
            {
                return ( item._1_MapID, item._1_传送点ID);
            }
        }
        return (-1, -1);
    }
    public Vector2 F_Get_MapPonit_传送(int mapID , int 传送点ID)
    {
        foreach (var item in _List_SceneLinkPoint)
        {
            if(item._MapID ==mapID && item._传送点ID == 传送点ID)
            {
                return item._Pos;
            }
        }
        Debug.LogError(string.Format("没有找到mapID={0},传送点ID={1}的传送点", mapID, 传送点ID));
        // A missing point logs an error and falls back to (0,0).
        return new Vector2(0,0);
    }

    public Vector2 F_Get_MapPonit_上香(int mapID)
    {
        foreach (var item in _List_关卡ID_土地庙Pos)
        {
            if (item._MapID == mapID)
            {
                return item._Pos;
            }
        }
        Debug.LogError(string.Format("没有找到mapID={0}的上香点", mapID));
        // Falls back to teleport point 1 of map 1. If that is missing too, a second error is
        // logged and (0,0) is returned.
        return F_Get_MapPonit_传送(1,1);
    }

    /// <summary>
    /// Only checks whether the map has a temple entry. Pass this check before F_Get_MapPonit_上香 to
    /// avoid its fallback.
    /// </summary>
    public bool F_MapPonit_上香_是否存在(int 上香地图ID)
    {
        foreach (var item in _List_关卡ID_土地庙Pos)
        {
            if (item._MapID == 上香地图ID ) {
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// One undirected pair of teleport points. F_GetSceneLink matches either side.
/// </summary>
[System.Serializable]
public class Data_SceneLink
{
    public int _1_MapID;
    public int _1_传送点ID;
    public int _2_MapID;
    public int _2_传送点ID;
}
[System.Serializable]
public class Data_SceneLinkPoint
{
    public int _MapID;//那一张地图
    public int _传送点ID;//第几个传送点
    public Vector2 _Pos;//坐标
}
[System.Serializable]
public class Data_Scene_土地庙
{
    public int _MapID;//那一个地图的土地庙
    public Vector2 _Pos;//土地庙的坐标点
}
