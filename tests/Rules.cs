/*
 * Checks scene-free behaviour: lookups in data assets loaded from Resources, the MyTools curve
 * helpers, and the list and vector extensions. The assembly attribute runs tests one at a time,
 * since they share one booted engine.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules that need no scene: the shipped data and the helpers.
public class Rules
{
    [Fact]
    public void SceneLinks_GoBothWays_AndUnknownsGiveMinusOne()
    {
        Game.Boot();
        SO_Data_Scene data = Resources.Load<SO_Data_Scene>("SOData/SceneLinkData");

        // Each end of a link names the other: map 1 point 2 gives scene 2 point 1, and (2, 1)
        // gives back (1, 2).
        Assert.Equal((2, 1), data.F_GetSceneLink("Map_黑风山_01_苍狼林_前山1", 2));
        Assert.Equal((1, 2), data.F_GetSceneLink(2, 1));
        // Unknown names or points give (-1, -1), and an unknown teleport point gives Vector2.zero,
        // not an error.
        Assert.Equal((-1, -1), data.F_GetSceneLink("没有这张图", 1));
        Assert.Equal((-1, -1), data.F_GetSceneLink(1, 9));
        Assert.Equal(new Vector2(-10, 0), data.F_Get_MapPonit_传送(2, 1));
        Assert.Equal(Vector2.zero, data.F_Get_MapPonit_传送(2, 9));
    }

    [Fact]
    public void EnemyData_UnknownName_GivesTheFirstEntry()
    {
        Game.Boot();
        SO_Data_Enemy data = Resources.Load<SO_Data_Enemy>("SOData/EnemyData");

        Assert.Equal(600, data.F_GetVal("幽魂")._生命值);
        // An unknown enemy name falls back to the first list entry instead of null.
        Assert.Equal(data._List_EnemyData[0]._EnemyName, data.F_GetVal("无名小妖")._EnemyName);
    }

    [Fact]
    public void MyTools_ParabolaAnchorEaseAndPath()
    {
        Vector3 anchor = MyTools.F_计算抛物线锚点和曲线Ease(new Vector3(0, 0), new Vector3(4, 2), out Ease ease);
        Assert.Equal(Ease.OutSine, ease);
        Assert.Equal(new Vector3(2, 3), anchor);

        anchor = MyTools.F_计算抛物线锚点和曲线Ease(new Vector3(0, 2), new Vector3(4, 0), out ease);
        Assert.Equal(Ease.InCubic, ease);
        Assert.Equal(new Vector3(4, 1), anchor);

        Vector3[] path = MyTools.F_抛物线路径(new Vector3(0, 0), new Vector3(2, 4), new Vector3(4, 0), 3);
        Assert.Equal(new[] { new Vector3(0, 0), new Vector3(2, 2), new Vector3(4, 0) }, path);
        // Quadratic Bezier at t 0.25: 0.5625·(0,0) + 0.375·(2,4) + 0.0625·(4,0) = (1, 1.5); at t
        // 0.5 the same sum gives the path midpoint (2, 2).
        Assert.Equal(new Vector3(1, 1.5f), MyTools.贝塞尔曲线(new Vector3(0, 0), new Vector3(2, 4), new Vector3(4, 0), 0.25f));
    }

    [Fact]
    public void StaticExtensions_RangeDistancesAndShuffle()
    {
        List<int> list = new List<int> { 1 };
        // Null and empty ranges are skipped.
        list.TryAddRange(null);
        list.TryAddRange(new int[0]);
        list.TryAddRange(new[] { 2, 3 });
        Assert.Equal(new[] { 1, 2, 3 }, list);

        // Both helpers return the squared distance: dx 3 and dy 4 give 25, not 5.
        Assert.Equal(25f, new Vector2(1, 1).Distance_2(new Vector2(4, 5)));
        Assert.Equal(25f, new Vector2(1, 1).Distance_2_2(new Vector2(4, 5)));

        Game.Boot();
        List<int> shuffled = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        shuffled.RandOrder();
        Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, shuffled);
        shuffled.Sort();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, shuffled);
    }
}
