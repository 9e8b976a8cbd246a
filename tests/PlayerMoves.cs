/*
 * Checks the player's moves on the start map by sending key, drag and wait commands, then reading
 * the animator clip, the state and the stats. Play boots a fresh save, marks both tutorial flags
 * as done and starts the game. Frog finds the 小呱呱 enemy, and Hit lands a direct hit from one unit
 * to the player's right. Several tests freeze the frog with F_定身 and place the player a set
 * distance from it, so that swings reach it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's moves in map 1 (move, light combo, charge, 破棍式/斩棍式/识破, roll, jump, staff spin).
public class PlayerMoves
{
    private static PlayerController Play()
    {
        Game.Boot();
        // The flags are set in memory after the boot and before 开始游戏. They are not written to the
        // save.
        MyDataManager.Instance._PlayerData._教程_场景1教程 = true;
        MyDataManager.Instance._PlayerData._教程_定身术教程 = true;
        Game.Run("click 开始游戏", "wait 2");
        return GameManager.Instance._Pub_PC;
    }

    private static C_敌人AI_XiaoGuaGua Frog() => Game.Find("小呱呱").GetComponent<C_敌人AI_XiaoGuaGua>();

    private static void Hit(PlayerController pc, float damage) => pc.BeAttack(damage, 10, 5, pc.transform.position + Vector3.right);

    [Fact]
    public void Move_KeysRunAndTurnHim_JoystickAddsItsDirection()
    {
        PlayerController pc = Play();
        Game.Run("down D", "wait 0.3");
        Assert.Equal("跑步", pc._Ani.CurrentClipName);
        Assert.True(pc.transform.position.x > -7);

        // Releasing D and tapping A stops him and turns him left: the facing flag goes false and
        // scale x becomes -1 to mirror him.
        Game.Run("up D", "key A 10", "wait 0.3");
        Assert.Equal("站立", pc._Ani.CurrentClipName);
        Assert.False(pc._朝向右边);
        Assert.Equal(-1, pc.transform.localScale.x);

        float y = pc.transform.position.y;
        // Dragging the joystick upward runs him up, raising y by more than 0.5.
        Game.Run("drag 虚拟摇杆 0 80", "wait 0.3");
        Assert.Equal("跑步", pc._Ani.CurrentClipName);
        Assert.True(pc.transform.position.y > y + 0.5f);
        Game.Run("release 虚拟摇杆", "wait 0.2");
        Assert.Equal("站立", pc._Ani.CurrentClipName);
    }

    [Fact]
    public void LightCombo_ThreeSwingsInTheWindow_CostStamina_HitsDamageAndAddFocus()
    {
        PlayerController pc = Play();
        C_敌人AI_XiaoGuaGua frog = Frog();
        frog.F_定身(10);
        // He is placed 3 units to the left of the frozen frog, so the swings reach it.
        pc.transform.position = frog.transform.position - new Vector3(3, 0);

        Game.Run("key J", "wait 0.2");
        Assert.Equal("轻攻击1", pc._Ani.CurrentClipName);
        // Worked figures: stamina goes 100 to 90 to 78 to 63, so the swings cost 10, 12 and 15.
        // Focus rises by 10, then 12. The frog drops to 50, then 39.
        Assert.Equal((90, 10, 50), (pc._Curr气力, pc._Curr蓄力, frog._Data._CurrHP));
        Game.Run("key J", "wait 0.35");
        Assert.Equal("轻攻击2", pc._Ani.CurrentClipName);
        Assert.Equal((78, 22, 39), (pc._Curr气力, pc._Curr蓄力, frog._Data._CurrHP));
        Game.Run("key J", "wait 0.5");
        Assert.Equal("轻攻击3", pc._Ani.CurrentClipName);
        Assert.Equal(63, pc._Curr气力);
        Game.Run("wait 1");
        Assert.Equal("站立", pc._Ani.CurrentClipName);
        // After the combo goes idle, the next J starts again from the first swing.
        Assert.Equal(StateType_Player.轻棍1, pc._State_攻击连段_判定);
    }

    [Fact]
    public void Charge_FullFocusGivesABean_ReleaseSpendsItOnAHeavyBlow()
    {
        PlayerController pc = Play();
        // Holding K for 2.9 s fills focus into one bean. Stamina drains to 70 to 72 meanwhile.
        Game.Run("down K", "wait 2.9");
        Assert.Equal(StateType_Player.蓄力, pc.当前状态_仅显示);
        Assert.Equal(1, pc._Curr豆子);
        Assert.Equal(1f, Game.Find("豆子1").GetComponent<Image>().color.a);
        Assert.InRange(pc._Curr气力, 70, 72);

        C_敌人AI_XiaoGuaGua frog = Frog();
        frog.F_定身(10);
        pc.transform.position = frog.transform.position - new Vector3(2, 0);
        Game.Run("up K", "wait 0.2");
        Assert.Equal("蓄力攻击", pc._Ani.CurrentClipName);
        // Release spends that bean on a 40-damage blow, which leaves the frog at 20 HP and shakes
        // the camera.
        Assert.Equal((1, 0, 40f), (pc._释放豆子, pc._Curr豆子, pc._C_攻击判断._伤害));
        Assert.Equal(20, frog._Data._CurrHP);
        Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
        Game.Run("wait 1");
        Assert.Equal("站立", pc._Ani.CurrentClipName);
    }

    [Fact]
    public void 破棍式_ReadsAHit_GivesABean_AndKFollowsWith斩棍式()
    {
        PlayerController pc = Play();
        C_敌人AI_XiaoGuaGua frog = Frog();
        frog.F_定身(10);
        pc.transform.position = frog.transform.position - new Vector3(1.5f, 0);
        pc._Curr豆子 = 1;

        // J then K with one bean ready reads 破棍式, which spends the bean.
        Game.Run("key J", "key K", "wait 0.6");
        Assert.Equal("破棍式", pc._Ani.CurrentClipName);
        Assert.Equal(0, pc._Curr豆子);
        // the frog lunges in and its hit lands while 破棍式 is read
        frog.transform.position = pc.transform.position + Vector3.right;
        // A 10-damage hit during the read costs no HP and sets the 识破 flag. 0.2 s later the bean
        // is back.
        Hit(pc, 10);
        Assert.Equal(100, pc._Curr生命);
        Assert.True(pc._成功识破);
        Game.Run("wait 0.2");
        Assert.Equal(1, pc._Curr豆子);

        // K right after spends the returned bean on 斩棍式.
        Game.Run("key K", "wait 0.4");
        Assert.Equal("斩棍式", pc._Ani.CurrentClipName);
        Assert.Equal(0, pc._Curr豆子);
    }

    [Fact]
    public void Roll_CostsStaminaAndMovesHim()
    {
        PlayerController pc = Play();
        Game.Run("key L", "wait 0.1");
        Assert.Equal("翻滚", pc._Ani.CurrentClipName);
        // A roll costs 20 of 100 stamina.
        Assert.Equal(80, pc._Curr气力);
        Assert.True(pc.transform.position.x > -7);
        Game.Run("wait 0.4");
        Assert.Equal("站立", pc._Ani.CurrentClipName);
    }

    [Fact]
    public void Jump_JDuringItGives跳跃重击()
    {
        PlayerController pc = Play();
        Game.Run("key I", "wait 0.1");
        Assert.Equal("跳跃", pc._Ani.CurrentClipName);
        // He cannot be hit while jumping.
        Assert.False(pc._可以受击);
        Game.Run("key J", "wait 0.1");
        Assert.Equal("跳跃重击", pc._Ani.CurrentClipName);
        // The jump and its strike together leave 65 of 100 stamina.
        Assert.Equal(65, pc._Curr气力);
        Game.Run("wait 0.6");
        Assert.Equal("站立", pc._Ani.CurrentClipName);
        Assert.True(pc._可以受击);
    }

    [Fact]
    public void StaffSpin_ArrowsOnlyCostStamina_EndsOnReleaseOrLowStamina()
    {
        PlayerController pc = Play();
        // At x = 26, 2.5 s of spin must leave HP at 100 and cost about 65 stamina.
        pc.transform.position = new Vector3(26, 0);
        Game.Run("down O", "wait 2.5");
        Assert.Equal("棍花", pc._Ani.CurrentClipName);
        Assert.Equal(100, pc._Curr生命);
        Assert.InRange(pc._Curr气力, 34, 36);
        Game.Run("up O", "wait 0.1");
        Assert.Equal("站立", pc._Ani.CurrentClipName);

        // A second hold starts near 35 stamina and ends on its own within 2 s, back in 正常移动. The
        // later "up O" releases the key still held.
        Game.Run("down O", "wait 2");
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
        Game.Run("up O");
    }

    [Fact]
    public void ChangeState_RefusesARollForWantOfStamina_AndAStateNotRegistered()
    {
        PlayerController pc = Play();
        // With 5 stamina the roll is refused: the state stays 正常移动, no stamina is spent and the 力竭
        // sound plays.
        pc._Curr气力 = 5;
        List<string> log = Game.Logged(() => Game.Run("key L"));
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
        Assert.Equal(5, pc._Curr气力);
        Assert.Contains("[audio] 力竭", log);

        // Asking for a state that was never registered logs "无法切换到" and keeps the current state.
        log = Game.Logged(() => pc.ChangeState(StateType_Player.蓄力收棍));
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
        Assert.Contains("无法切换到:蓄力收棍", log);
    }

    [Fact]
    public void LightAttack_OnLowStamina_UsesTheExhaustedFigures()
    {
        PlayerController pc = Play();
        // An exhausted light swing still starts, but with 5 damage, 5 stagger and no stamina cost.
        pc._Curr气力 = 5;
        Game.Run("key J");
        Assert.Equal(StateType_Player.轻棍1, pc.当前状态_仅显示);
        Assert.Equal((5f, 5f), (pc._C_攻击判断._伤害, pc._C_攻击判断._僵直伤害));
        Assert.Equal(5, pc._Curr气力);
    }

    [Fact]
    public void Beans_CapIsOneTwoThreeByLevel()
    {
        PlayerController pc = Play();
        // Level 0 caps beans at 1, level 3 at 2 and level 6 at 3.
        foreach ((int level, int cap) in new[] { (0, 1), (3, 2), (6, 3) })
        {
            pc._Curr等级 = level;
            for (int i = 0; i < 4; i++)
            {
                // Focus is set four times, so any cap below four shows in the count.
                pc._Curr蓄力 = 1000;
            }
            Assert.Equal(cap, pc._Curr豆子);
        }
        // After 0.4 s at level 6, the third bean icon is fully opaque.
        Game.Run("wait 0.4");
        Assert.Equal(1f, Game.Find("豆子3").GetComponent<Image>().color.a);
    }

    [Fact]
    public void Hits_TakeFortyPercentAndNoStagger_WhileReleasingACharge()
    {
        PlayerController pc = Play();
        // A 0.5 s charge is released, and 0.2 s later he is in 释放蓄力.
        Game.Run("down K", "wait 0.5", "up K", "wait 0.2");
        Assert.Equal(StateType_Player.释放蓄力, pc.当前状态_仅显示);
        // A 20 hit during the release takes 40%, 8 HP, leaving 92, and does not stagger him. Once
        // the release is over, the same hit takes the full 20, from 92 to 72, and staggers him.
        Hit(pc, 20);
        Assert.Equal(92, pc._Curr生命);
        Assert.Equal(StateType_Player.释放蓄力, pc.当前状态_仅显示);

        Game.Run("wait 1");
        Hit(pc, 20);
        Assert.Equal(72, pc._Curr生命);
        Assert.Equal(StateType_Player.受击, pc.当前状态_仅显示);
    }

    [Fact]
    public void Roll_AHitInsideTheWindowIsAPerfectDodge_LaterItIsOnlyAvoided()
    {
        PlayerController pc = Play();
        // A hit 0.05 s into the roll is a perfect dodge: no HP is lost and one bean is gained.
        Game.Run("key L", "wait 0.05");
        Hit(pc, 20);
        Assert.Equal(StateType_Player.完美闪避, pc.当前状态_仅显示);
        Assert.Equal((100f, 1), (pc._Curr生命, pc._Curr豆子));

        // A hit 0.2 s into a new roll is only avoided: the state stays 翻滚, no HP is lost and no
        // bean is added.
        Game.Run("wait 0.5", "key L", "wait 0.2");
        Hit(pc, 20);
        Assert.Equal(StateType_Player.翻滚, pc.当前状态_仅显示);
        Assert.Equal((100f, 1), (pc._Curr生命, pc._Curr豆子));
    }
}
