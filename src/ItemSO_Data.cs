/*
 * Serializable value structs that hold tuning numbers for enemies, enemy moves, player levels and
 * player moves. ItemSO_Data_金池招式系数 nests six ItemSO_Data_Enemy_招式 entries, one per named move,
 * each with its own damage factor and knockback.
 */
using System;

/// <summary>
/// [Serializable] lets Unity store and show these structs as fields nested inside other serialized
/// objects.
/// </summary>
[Serializable]
public struct ItemSO_Data_Enemy
{
    public string _EnemyName;
    public float _生命值;
    public float _攻击力;
    public float _僵直数值;
    public float _僵直增幅;
    public float _僵直上限;
    public float _击杀经验值;
}

[Serializable]
public struct ItemSO_Data_Enemy_招式
{
    public float _伤害系数;
    public float _击退力度;
}

[Serializable]
public struct ItemSO_Data_Player_等级数值
{
    public float _生命;
    public float _气力;
    public float _攻击力;
    public float _蓄力额外速度;
    public float _下一级所需经验;
}

[Serializable]
public struct ItemSO_Data_Player招式_系数
{
    public float _伤害系数;
    public float _气力消耗;
    public float _僵直伤害;
    public float _棍势值;
    public float _击退力度;
}

[Serializable]
public struct ItemSO_Data_金池招式系数
{
    public ItemSO_Data_Enemy_招式 _双峰贯耳;
    public ItemSO_Data_Enemy_招式 _扫地;
    public ItemSO_Data_Enemy_招式 _磕头;
    public ItemSO_Data_Enemy_招式 _震荡波_一段;
    public ItemSO_Data_Enemy_招式 _震荡波_四连;
    public ItemSO_Data_Enemy_招式 _龟派气功_释放;
}
