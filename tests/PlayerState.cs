/*
 * Checks the player's state outside the attack moves: drinking, 定身术, hits and death, stamina
 * recovery, XP and levels, the on-screen buttons and the test toggles. Start boots a fresh save,
 * writes the chosen 定身术 tutorial flag to it with F_保存数据 and starts the game. Saved parses the
 * PlayerData string back from PlayerPrefs. WalkRightTo and Press drive the player between the
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's state: drink, immobilize, hurt and death, stamina, XP and levels, on-screen buttons, test toggles.
public class PlayerState
{
    private static PlayerController Start(bool 定身术教程 = false)
    {
        Game.Boot();
        MyDataManager.Instance._PlayerData._教程_定身术教程 = 定身术教程;
        MyDataManager.Instance.F_保存数据();
        Game.Run("click 开始游戏", "wait 2");
        return GameManager.Instance._Pub_PC;
    }

    private static PlayerItemDataInfo Saved() => JsonUtility.FromJson<PlayerItemDataInfo>(PlayerPrefs.GetString("PlayerData"));

    private static C_敌人AI_XiaoGuaGua 小呱呱() => Object.FindObjectOfType<C_敌人AI_XiaoGuaGua>();

    /// <summary>Holds D until he is at x, any key going on through the tutorial dialogues met on the way.</summary>
    private static void WalkRightTo(PlayerController pc, float x)
    {
        Game.Run("down D");
        for (int i = 0; i < 500 && pc.transform.position.x < x; i++)
        {
            // Each round advances about 0.22 s, so 500 rounds bound the walk near 110 s of game
            // time. A time scale of 0 is taken as a pause, and Space is pressed to move past it.
            Game.Run(Time.timeScale == 0 ? "key Space" : "wait 0.02", "wait 0.2");
        }
        Game.Run("up D");
    }

    private static void Press(string button)
    {
        // The 0.1 s wait lets the tapped action take its state before the check.
        Game.Run($"click {button}", "wait 0.1");
    }

    [Fact]
    public void Drink_R_HealsAGourdShare_UntilNoneLeft()
    {
        PlayerController pc = Start();
        // A 50 hit leaves 50 HP, and drinking heals 40 to 90. The gourd count drops from 4 to 3,
        // so the bar shows 3/4 = 0.75.
        pc.BeAttack(50, 0, 0, pc.transform.position);
        Game.Run("wait 0.5", "key R");

        Assert.Equal("喝酒", pc._Ani.CurrentClipName);
        Assert.Equal(90f, pc._Curr生命);
        Assert.Equal(3, pc._Curr酒);
        Assert.Equal(0.75f, Object.FindObjectOfType<UI_InGame_Main>()._能量条_酒._Img_实.fillAmount);

        // Three more drinks 0.7 s apart empty the gourd. After that a drink is refused, and HP
        // stays at 50.
        Game.Run("wait 0.7", "key R", "wait 0.7", "key R", "wait 0.7", "key R", "wait 0.7");
        Assert.Equal(0, pc._Curr酒);
        pc.BeAttack(50, 0, 0, pc.transform.position);
        Game.Run("wait 0.5", "key R");
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
        Assert.Equal(50f, pc._Curr生命);
    }

    [Fact]
    public void Immobilize_U_FreezesTheNearestEnemy_AndCoolsDown()
    {
        PlayerController pc = Start(定身术教程: true);
        Image img = Object.FindObjectOfType<UI_InGame_Main>()._Img_定身术;
        // The 定身术 icon shows only because the tutorial flag was saved as done.
        Assert.True(img.gameObject.activeInHierarchy);
        // Walking to x = -6 brings the frog within range.
        WalkRightTo(pc, -6);
        Game.Run("key U");

        Assert.Equal(StateType_Player.定身术, pc.当前状态_仅显示);
        Game.Run("wait 0.5");
        Assert.True(小呱呱()._Is被定);
        Assert.False(pc._isOk_定身术);
        // 0.5 s after casting, the cooldown icon has only just started refilling, between 0.01 and
        // 0.1.
        Assert.InRange(img.fillAmount, 0.01f, 0.1f);
        // The freeze has ended by 5.3 s after casting, and the spell is ready with a full icon by
        // about 20.3 s.
        Game.Run("wait 4.8");
        Assert.False(小呱呱()._Is被定);
        Game.Run("wait 15");
        Assert.True(pc._isOk_定身术);
        Assert.Equal(1f, img.fillAmount);
    }

    [Fact]
    public void Immobilize_RefusedBeforeTheTutorial_WithNoEnemyInRange_AndWhileCooling()
    {
        PlayerController pc = Start();
        WalkRightTo(pc, -6);
        // Without the tutorial the spell is refused even with the frog in range.
        Game.Run("key U");
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);

        pc = Start(定身术教程: true);
        // From the start point no enemy is in range. The spell is refused and stays ready, so no
        // cooldown starts.
        Game.Run("key U");
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
        Assert.True(pc._isOk_定身术);

        WalkRightTo(pc, -6);
        // A second cast 0.5 s later falls inside the cooldown and is refused.
        Game.Run("key U", "wait 0.5", "key U");
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
    }

    [Fact]
    public void Hurt_AnEnemyHitCostsHp_AndKnocksBack()
    {
        PlayerController pc = Start();
        WalkRightTo(pc, -4);
        float x = pc.transform.position.x;
        // Up to 600 waits of 0.05 s, 30 s in all, give the frog time to land a hit. x is taken
        // before each wait, so the knockback is measured from where he stood when hit.
        for (int i = 0; i < 600 && pc._Curr生命 == pc._Max生命; i++)
        {
            x = pc.transform.position.x;
            Game.Run("wait 0.05");
        }

        // The frog's hit costs 8 of 100 HP.
        Assert.Equal(92f, pc._Curr生命);
        Assert.Equal(StateType_Player.受击, pc.当前状态_仅显示);
        Game.Run("wait 0.25");
        Assert.True(Mathf.Abs(pc.transform.position.x - x) > 0.2f);
    }

    [Fact]
    public void HitAboveZeroStaggers_HitToZeroKills_AndHeWakesAtTheStartWithFullHp()
    {
        PlayerController pc = Start();
        int died = 0;
        pc._On_Die += () => died++;
        Game.Run("key A 20");
        // 30 of 100 HP leaves 70, which staggers him without firing _On_Die.
        pc.BeAttack(30, 0, 5, pc.transform.position + new Vector3(1, 0, 0));
        Assert.Equal(70f, pc._Curr生命);
        Assert.Equal(StateType_Player.受击, pc.当前状态_仅显示);
        Assert.Equal(0, died);

        Game.Run("wait 0.5");
        // 70 more brings HP to 0: he dies, play is locked and _On_Die fires once.
        pc.BeAttack(70, 0, 5, pc.transform.position + new Vector3(1, 0, 0));
        Assert.Equal(StateType_Player.死亡, pc.当前状态_仅显示);
        Assert.True(pc._Is死亡 && !GameManager._CanPlay);
        Assert.Equal(1, died);
        Game.Run("wait 3");
        // 3 s after death his model is fading. By 5 s he is back at (-8, 0) with full HP and play
        // unlocked.
        Assert.True(pc._SR_Model.color.a < 1f);

        Game.Run("wait 2");
        Assert.Equal(new Vector2(-8, 0), (Vector2)pc.transform.position);
        Assert.Equal(100f, pc._Curr生命);
        Assert.False(pc._Is死亡);
        Assert.True(GameManager._CanPlay);
        Assert.Equal(1f, pc._SR_Model.color.a);
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
    }

    [Fact]
    public void Stamina_ActionRefusedWhenShort_ComesBackAfterItsDelay()
    {
        PlayerController pc = Start();
        Game.Run("key A");
        // Five rolls at 20 stamina each spend all 100.
        for (int i = 0; i < 5; i++)
        {
            Game.Run("key L", "wait 0.3");
        }
        Assert.Equal(0f, pc._Curr气力, 3);

        // A sixth roll is refused with the 力竭 sound.
        Assert.Contains("[audio] 力竭", Game.Logged(() => Game.Run("key L")));
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);
        // Recovery waits: stamina is still 0 after 0.5 s, reaches 10 to 40 after another 1 s, and
        // is full 3 s later.
        Game.Run("wait 0.5");
        Assert.Equal(0f, pc._Curr气力, 3);
        Game.Run("wait 1");
        Assert.InRange(pc._Curr气力, 10f, 40f);
        Game.Run("wait 3");
        Assert.Equal(100f, pc._Curr气力);
    }

    [Fact]
    public void Xp_AKillGivesXp_AFullBarLevelsUp_AndIsSaved()
    {
        PlayerController pc = Start();
        UI_InGame_Main ui = Object.FindObjectOfType<UI_InGame_Main>();
        // 10倍攻击 lets a few swings kill.
        Game.Run("click 10倍攻击");
        WalkRightTo(pc, 0);
        // The loop takes up to 12 swings and stops once the save shows XP.
        for (int i = 0; i < 12 && Saved()._Player经验 == 0; i++)
        {
            Game.Run("key J", "wait 0.3");
        }
        Assert.Equal(10f, Saved()._Player经验);
        Assert.Equal("+10", ui._Text_经验.text);

        // Level 1 raises max HP to 110, 100 plus 10 per level, and shows the first bean lock. The
        // 10 XP fill 10/60 of the bar, and both values are saved.
        Game.Run("click 快速升级");
        Assert.Equal(1, pc._Curr等级);
        Assert.Equal(110f, pc._Max生命);
        Assert.Equal("1", ui._Text_等级.text);
        Assert.True(ui._C_蓄力._豆子锁1.activeSelf);
        Assert.Equal(10f / 60f, ui._能量条_经验._Img_实.fillAmount, 3);
        Assert.Equal(1, Saved()._Player等级);
        Assert.Equal(10f, Saved()._Player经验);
    }

    [Fact]
    public void Xp_AtTheTopLevelChangesNothing()
    {
        PlayerController pc = Start();
        UI_InGame_Main ui = Object.FindObjectOfType<UI_InGame_Main>();
        // Up to 20 clicks reach level 7, where both bean locks are off and max HP is 170.
        for (int i = 0; i < 20 && pc._Curr等级 < 7; i++)
        {
            Game.Run("click 快速升级");
        }
        Assert.Equal(7, pc._Curr等级);
        Assert.False(ui._C_蓄力._豆子锁1.activeSelf || ui._C_蓄力._豆子锁2.activeSelf);
        float xp = Saved()._Player经验;

        // An extra level-up at the top changes neither the level, the max HP nor the saved XP.
        Game.Run("click 快速升级");
        Assert.Equal(7, pc._Curr等级);
        Assert.Equal(170f, pc._Max生命);
        Assert.Equal(xp, Saved()._Player经验);
        Assert.Equal(7, Saved()._Player等级);
    }

    [Fact]
    public void OnScreenButtons_DoWhatTheirKeysDo()
    {
        PlayerController pc = Start(定身术教程: true);
        // Walking to -6 puts the frog in range for the 定身术 button.
        WalkRightTo(pc, -6);
        Game.Run("wait 0.3", "key A");
        (string, StateType_Player)[] taps = { ("定身术", StateType_Player.定身术), ("轻攻击", StateType_Player.轻棍1),
            ("翻滚", StateType_Player.翻滚), ("跳跃", StateType_Player.跳跃), ("喝酒", StateType_Player.喝酒) };
        // The taps run in order, each checked 0.1 s after the tap, with 0.7 s between them for the
        // action to end. The one drink leaves 3 of 4 gourds.
        foreach ((string button, StateType_Player state) in taps)
        {
            Press(button);
            Assert.Equal(state, pc.当前状态_仅显示);
            Game.Run("wait 0.7");
        }
        Assert.Equal(3, pc._Curr酒);

        // Dragging 棍花 holds the spin as holding O does, and releasing it ends the spin.
        Game.Run("drag 棍花 0 0", "wait 0.3");
        Assert.Equal("棍花", pc._Ani.CurrentClipName);
        Game.Run("release 棍花", "wait 0.1");
        Assert.Equal(StateType_Player.正常移动, pc.当前状态_仅显示);

        // Dragging 重攻击 charges as holding K does. Release moves to 释放蓄力, and 1.5 s lets the
        // release finish.
        Game.Run("drag 重攻击 0 0", "wait 0.5");
        Assert.Equal(StateType_Player.蓄力, pc.当前状态_仅显示);
        Game.Run("release 重攻击", "wait 0.1");
        Assert.Equal(StateType_Player.释放蓄力, pc.当前状态_仅显示);
        Game.Run("wait 1.5");

        // The 快速升级 button levels him up, and 暂停游戏 sets the pause flag and a time scale of 0.
        Press("快速升级");
        Assert.Equal(1, pc._Curr等级);
        Game.Run("click 暂停游戏");
        Assert.True(GameManager._暂停游戏);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TestToggles_SwitchTheirRulesOnAndOff()
    {
        PlayerController pc = Start();
        Game.Run("click 无限气力", "click 无限酒", "click 无限豆子", "click 10倍攻击", "click 无敌");
        Assert.True(GameManager._无限气力 && GameManager._无限酒 && GameManager._无限豆子 && GameManager._10倍攻击 && GameManager._无敌);

        // With the toggles on, the roll leaves 100 stamina and the drink leaves all 4 gourds.
        // Beans read 2, attack reads 100 (ten times 10) and a 50 hit costs nothing.
        Game.Run("key A", "key L", "wait 0.5", "key R", "wait 0.7");
        Assert.Equal(100f, pc._Curr气力);
        Assert.Equal(4, pc._Curr酒);
        Assert.Equal(2, pc._Curr豆子);
        Assert.Equal(100f, pc._攻击力);
        pc.BeAttack(50, 0, 0, pc.transform.position);
        Assert.Equal(100f, pc._Curr生命);

        // Turning off 10倍攻击 and 无敌 brings attack back to 10, and the next 50 hit leaves 50 HP.
        Game.Run("wait 0.5", "click 10倍攻击", "click 无敌");
        Assert.Equal(10f, pc._攻击力);
        pc.BeAttack(50, 0, 0, pc.transform.position);
        Assert.Equal(50f, pc._Curr生命);
    }
}
