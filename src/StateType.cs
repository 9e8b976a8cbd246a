/// <summary>
/// State-name enums for three enemy kinds and for the player. Each one is a System.Enum, so each
/// fits FSMDelegate's type constraint.
/// </summary>
public enum StateType_Enemy_LangGongShou
{
    站立,
    追击,
    攻击,
    受击,
    死亡,
}

public enum StateType_Enemy_XiaoGuai
{
    站立,
    散步,
    追击,
    攻击,
    受击,
    死亡,
}

public enum StateType_Enemy_幽魂
{
    站立,
    散步,
    追击,
    攻击,
    受击,
    死亡,
    飞升,
}

public enum StateType_Player
{
    正常移动,
    跳跃,
    轻棍1,
    轻棍2,
    轻棍3,
    棍花,
    跳跃重击,
    翻滚,
    完美闪避,
    蓄力,
    释放蓄力,
    受击,
    死亡,
    喝酒,
    定身术,
    破棍式,
    斩棍式,
    蓄力收棍,
    打坐,
}
