// Enemies and bosses, and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static StateType_Enemy_XiaoGuai;

/// <summary>
/// Tests that boot the game, run input scripts through Game.Run and step frames with
/// GameHost.Frames, then check enemy, boss and jar behaviour through their public fields. Begin
/// boots, marks two tutorial flags seen, clicks start and waits; Go switches map through the game's
/// own teleport method. Alone deactivates the other named enemies so one acts alone, and Swing
/// places the player 1.5 units to the target's left, presses J and reports whether the watched
/// value changed. Until polls once a frame and also fails the test if any exception was recorded
/// meanwhile. Many tests set GameManager._无敌 before swinging at an enemy.
/// </summary>
public class Enemies
{
    private const string Map2 = "Map_黑风山_02_苍狼林_后山";

    private static PlayerController Pc => GameManager.Instance._Pub_PC;

    private static float Xp => MyDataManager.Instance._PlayerData._Player经验;

    // map 1 (or 2), tutorials seen: no dialogue stops time
    private static void Begin(bool map2 = false)
    {
        Game.Boot();
        var data = MyDataManager.Instance._PlayerData;
        data._教程_场景1教程 = data._教程_定身术教程 = true;
        Game.Run("click 开始游戏", "wait 2");
        if (map2)
        {
            Go(Map2, 1);
        }
    }

    private static void Go(string map, int point)
    {
        GameManager.Instance.F_通过传送区域切换场景(map, point);
        // The two seconds let the requested scene switch, which happens at the end of a frame once
        // its load frames are done, finish before anything is looked up.
        Game.Run("wait 2");
    }

    private static T Alone<T>(string name) where T : Component
    {
        // The target is filtered out of the four names, so Alone("狼剑客") deactivates 小呱呱, 狼弓手 and
        // 罐子; each of those must exist, or Game.Find's result is dereferenced as null.
        foreach (string other in new[] { "小呱呱", "狼剑客", "狼弓手", "罐子" }.Where(n => n != name))
        {
            Game.Find(other).SetActive(false);
        }
        return Game.Find(name).GetComponent<T>();
    }

    private static bool Until(Func<bool> done, float seconds)
    {
        // The budget is seconds * 60 frames, e.g. 0.7 s gives at most 42 frames; the loop stops
        // early once done() holds.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            GameHost.Frames(1);
        }
        Assert.Empty(EngineHost.Exceptions);
        // done() is checked again after the loop, so running out of frames returns false instead
        // of failing here.
        return done();
    }

    // steps in left of the target and swings J; true if the hit lands
    private static bool Swing(Component target, Func<float> hp)
    {
        // The value is read before the swing, so any change, up or down, counts as the hit
        // landing.
        float before = hp();
        Pc.transform.position = target.transform.position + new Vector3(-1.5f, 0, 0);
        Game.Run("key J");
        return Until(() => hp() != before, 0.7f);
    }

    private static void SwingUntil(Component target, Func<float> hp, Func<bool> done)
    {
        // Each Swing's own result is ignored; only the final assert fails the test when 20 swings
        // never satisfy done.
        for (int i = 0; i < 20 && !done(); i++)
        {
            Swing(target, hp);
        }
        Assert.True(done());
    }

    // fill of the shown bar of that name, -1 if none shows
    private static float Bar(string name)
    {
        // Several objects can share a bar name, so the first whose fill image is visible wins; -1
        // lets tests assert that no bar shows.
        ItemUI_能量条 bar = EngineHost.Objects.Where(o => o.name == name).Select(o => o.GetComponent<ItemUI_能量条>())
            .FirstOrDefault(b => EngineHost.IsVisible(b._Img_实));
        return bar == null ? -1 : bar._Img_实.fillAmount;
    }

    /// <summary>
    /// Returns null when no visible Text starts with the prefix, which tests use through NotNull.
    /// </summary>
    private static string Shown(string start) => EngineHost.Objects.Select(o => o.GetComponent<Text>())
        .FirstOrDefault(t => t != null && t.text.StartsWith(start) && EngineHost.IsVisible(t))?.text;

    private static string Music => AudioManager.Instance._AudioS_BGM.clip.name;

    private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Only objects active in the hierarchy count, so deactivated or destroyed enemies give 0.
    /// </summary>
    private static int Count<T>() => EngineHost.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);

    [Fact]
    public void XiaoGuaGua_ChasesHurts_HitShowsBarFlash_DiesForXp()
    {
        Begin();
        C_敌人AI_XiaoGuaGua gua = Alone<C_敌人AI_XiaoGuaGua>("小呱呱");
        Pc.transform.position = new Vector3(4, 0, 0);
        // The player starts at 100 health, so any drop within 25 seconds means the enemy reached
        // and hurt it.
        Assert.True(Until(() => Pc._Curr生命 < 100, 25));
        Assert.True(gua._Is追击中);

        GameManager._无敌 = true;
        float xp = Xp;
        // Swings stop as soon as the green channel dips below 1, so the bar is checked while the
        // hit flash and partial health still show.
        SwingUntil(gua, () => gua._Data._CurrHP, () => gua._SR_Model.color.g < 1);
        Assert.InRange(Bar("敌人血条"), 0.01f, 0.99f);
        SwingUntil(gua, () => gua._Data._CurrHP, () => gua._Is死亡);
        Assert.Equal(xp + 10, Xp);
        Assert.Equal(-1, Bar("敌人血条"));
        Game.Run("wait 2.1");
        Assert.True(gua == null);
    }

    [Fact]
    public void LangJianKe_WalksAndSlashes_HitsHurtIt_DiesForXp()
    {
        Begin();
        C_敌人AI_LangJianKe jk = Alone<C_敌人AI_LangJianKe>("狼剑客");
        Pc.transform.position = jk.transform.position + new Vector3(-3, 0, 0);
        bool walked = false;
        // The |= latches walked once the walk clip has been seen on any frame, so both the walk
        // and a later hit must happen.
        Assert.True(Until(() => (walked |= jk._Ani.CurrentClipName == "持刀移动") && Pc._Curr生命 < 100, 10));
        Assert.Equal("轻攻击1", jk._Ani.CurrentClipName);
        // One slash takes 12 from 100.
        Assert.Equal(88, Pc._Curr生命);

        GameManager._无敌 = true;
        // Lowering HP to 20 keeps the number of swings needed to kill small.
        jk._Data._CurrHP = 20;
        float xp = Xp;
        SwingUntil(jk, () => jk._Data._CurrHP, () => jk._Is死亡);
        Assert.Equal(xp + 20, Xp);
        Game.Run("wait 5.6");
        Assert.True(jk == null);
    }

    [Fact]
    public void LangGongShou_ShootsArrows_AnArrowHurtsThePlayerAndIsSpent()
    {
        Begin();
        C_敌人AI_LangGongShou archer = Alone<C_敌人AI_LangGongShou>("狼弓手");
        Pc.transform.position = archer.transform.position + new Vector3(5, 0, 0);
        Assert.True(Until(() => Find<C_弓箭>() != null, 10));
        C_弓箭 arrow = Find<C_弓箭>();
        Assert.True(Until(() => Pc._Curr生命 < 100, 1));
        // The arrow's damage equals the archer's _Atk, taken from the starting 100.
        Assert.Equal(100 - archer._Data._Atk, Pc._Curr生命);
        // The arrow is gone once it has hit.
        Assert.True(arrow == null);
    }

    [Fact]
    public void 狼弓手_AfterAHit_StandsStill_ThenWalksTowardAFarPlayer()
    {
        Begin();
        C_敌人AI_LangGongShou archer = Alone<C_敌人AI_LangGongShou>("狼弓手");
        GameManager._无敌 = true;
        archer.BeAttack(1, 0, 10, archer.transform.position - new Vector3(1, 0, 0));
        Game.Run("wait 0.5");
        float x = archer.transform.position.x;
        Game.Run("wait 1.5");
        // Between 0.5 s and 2 s after the hit the archer drifts no more than 0.05 units either
        // way.
        Assert.InRange(archer.transform.position.x - x, -0.05f, 0.05f);

        Pc.transform.position = archer.transform.position + new Vector3(5, 0, 0);
        Assert.True(Until(() => archer._Is追击中, 2));
        // With the player 40 units left, the archer must end up more than 2 units left of where it
        // stood within 8 seconds.
        Pc.transform.position = archer.transform.position - new Vector3(40, 0, 0);
        Assert.True(Until(() => archer.transform.position.x < x - 2, 8));
    }

    [Fact]
    public void 幽魂_BarAndBattleMusic_Attacks_DiesToVictory_ListenersHear()
    {
        Begin(map2: true);
        C_敌人AI_幽魂 boss = Game.Find("幽魂").GetComponent<C_敌人AI_幽魂>();
        int heard = 0;
        ((IBoss)boss).F_监听Boss死亡(() => heard++);
        GameManager._无敌 = true;
        Pc.transform.position = boss.transform.position + new Vector3(-4, 0, 0);
        Game.Run("wait 0.5");
        Assert.Equal(1, Bar("Boss血条"));
        Assert.Equal("幽魂", Shown("幽魂"));
        Assert.Equal("云宫迅音_战斗", Music);
        Assert.True(Until(() => boss.当前状态_仅显示 == StateType_Enemy_幽魂.攻击, 15));

        boss._Data._CurrHP = 5;
        SwingUntil(boss, () => boss._Data._CurrHP, () => boss._Is死亡);
        Assert.Equal(1, heard);
        Assert.NotNull(Shown("得胜"));
        // Victory slows time to 0.1 and restores 1 after 2.1 seconds.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(MyDataManager.Instance.F_判断Boss是否已经击败("幽魂"));
        Game.Run("wait 2.1");
        Assert.Equal(1f, Time.timeScale);
        Game.Run("wait 5.5");
        Assert.True(boss == null);
        Assert.Equal("黑神话_悟空_BGM", Music);
    }

    [Fact]
    public void 金池长老_RisesAtHalfHp_ImmuneWithHalo_ZombiesWalkInAndHeal()
    {
        Begin(map2: true);
        C_敌人AI_幽魂_金池 boss = Find<C_敌人AI_幽魂_金池>();
        GameManager._无敌 = true;
        // Bar is HP / 800, so 401 HP sits one point above half and a single landed hit drops it to
        // 400 or below.
        boss._Data._CurrHP = 401;
        Assert.True(Swing(boss, () => boss._Data._CurrHP));
        Assert.Equal(StateType_Enemy_幽魂.飞升, boss.当前状态_仅显示);
        Assert.True(boss.transform.Find("飞升光环").gameObject.activeSelf);
        float hp = boss._Data._CurrHP;
        // While the halo is up a swing changes nothing, so Swing returns false.
        Assert.False(Swing(boss, () => boss._Data._CurrHP));
        boss.F_定身(2);
        // Freezing is refused during the rise.
        Assert.False(boss._Is被定);

        Pc.transform.position = new Vector3(30, 0, 0);
        Assert.True(Until(() => boss._Data._CurrHP > hp, 15));
        // The heal is 7.5 percent of 800, so HP rises by exactly 60.
        Assert.Equal(hp + 800 * 0.075f, boss._Data._CurrHP, 3);
        Assert.Equal(boss._Data._CurrHP / 800, Bar("Boss血条"), 3);
    }

    [Fact]
    public void 金池长老_RisesOnlyOnce_ZombieFreezesAndDiesToOneHit_VictoryPausesUntilClick()
    {
        Begin(map2: true);
        C_敌人AI_幽魂_金池 boss = Find<C_敌人AI_幽魂_金池>();
        GameManager._无敌 = true;
        boss._Data._CurrHP = 401;
        Swing(boss, () => boss._Data._CurrHP);
        // Forcing the standing state stands in for the zombies being gone; the next swing must
        // land and must not start another rise.
        boss.ChangeState(StateType_Enemy_幽魂.站立); // as when its zombies are all gone
        Assert.True(Swing(boss, () => boss._Data._CurrHP));

        int gone = 0;
        boss._僵尸生成器.F_生成一只僵尸(boss.transform, () => gone++);
        Game.Run("wait 0.1");
        Enemy_金池_僵尸 zombie = Find<Enemy_金池_僵尸>();
        zombie.F_定身(5);
        Vector3 at = zombie.transform.position;
        Game.Run("wait 1");
        Assert.Equal(at, zombie.transform.position);
        // Swing watches the callback counter, so true means one hit took it from 0 to 1, i.e. the
        // zombie died to a single hit.
        Assert.True(Swing(zombie, () => gone));
        zombie.BeAttack(1, 0, 0, Vector2.zero);
        // A hit on the dead zombie does not report it gone again.
        Assert.Equal(1, gone);

        MyDataManager.Instance.F_击败Boss("金池长老");
        Game.Run("wait 2.1");
        Assert.NotNull(Shown("用时:"));
        Assert.Equal((0f, false), (Time.timeScale, GameManager._CanPlay));
        // A click with no name is a click on no UI object, which is enough to resume.
        Game.Run("click");
        Assert.Equal((1f, true), (Time.timeScale, GameManager._CanPlay));
    }

    [Fact]
    public void Jar_HitBreaksIt_GlowAndXpGoTogether()
    {
        Begin();
        Enemy_罐子1 jar = Find<Enemy_罐子1>();
        float xp = Xp;
        Game.Run("key S 10", "key J", "wait 0.3");
        Assert.Equal("破碎", jar.GetComponent<Animator>().CurrentClipName);
        // Experience rises by 5 only when the jar's C_灵蕴 child is active.
        Assert.Equal(jar.transform.Find("C_灵蕴").gameObject.activeSelf ? xp + 5 : xp, Xp);
        Game.Run("wait 3");
        Assert.True(jar == null);
    }

    [Fact]
    public void KilledEnemyAndBrokenJar_StayGoneOnReturn_UntilDirectFate()
    {
        Begin();
        // 999 damage kills it outright and 1 breaks the jar.
        Find<C_敌人AI_XiaoGuaGua>().BeAttack(999, 0, 0, Vector2.zero);
        Find<Enemy_罐子1>().BeAttack(1, 0, 0, Vector2.zero);
        Game.Run("wait 3.5");
        Go(Map2, 1);
        // Leaving for map 2 and coming back reloads map 1, yet both stay gone while the untouched
        // 狼剑客 is back.
        Go("Map_黑风山_01_苍狼林_前山1", 2);
        Assert.Equal(0, Count<C_敌人AI_XiaoGuaGua>() + Count<Enemy_罐子1>());
        Assert.Equal(1, Count<C_敌人AI_LangJianKe>());

        GameManager.Instance.F_直面天命();
        Game.Run("wait 2");
        // After F_直面天命 both reappear, one of each.
        Assert.Equal(2, Count<C_敌人AI_XiaoGuaGua>() + Count<Enemy_罐子1>());
    }

    [Fact]
    public void 定身术_FreezesAnEnemyMidSwing_NoMovesNoHitbox_UntilTimeEnds()
    {
        Begin();
        C_敌人AI_LangJianKe jk = Alone<C_敌人AI_LangJianKe>("狼剑客");
        Pc.transform.position = jk.transform.position + new Vector3(-2.5f, 0, 0);
        Assert.True(Until(() => jk._Ani.CurrentClipName == "轻攻击1", 10));
        Pc.transform.position -= new Vector3(4, 0, 0);
        Game.Run("wait 0.2", "key U", "wait 0.5"); // frozen mid-swing
        Assert.True(jk._Is被定 && jk._Ani.speed == 0 && jk._GO_定身术特效.activeSelf);
        var (state, clip, at) = (jk.当前状态_仅显示, jk._Ani.CurrentClipName, jk.transform.position);
        Game.Run("wait 3.5");
        Assert.Equal((state, clip), (jk.当前状态_仅显示, jk._Ani.CurrentClipName));
        // A frozen enemy moves less than 0.1 units and keeps its state and clip across 3.5
        // seconds.
        Assert.True((jk.transform.position - at).magnitude < 0.1f);
        Assert.False(jk._C_攻击判断.gameObject.activeSelf);
        Game.Run("wait 1.2");
        Assert.False(jk._Is被定 || jk._GO_定身术特效.activeSelf);
        Assert.Equal(1, jk._Ani.speed);
    }

    [Fact]
    public void Stagger_AtThreshold_ThenGrowsToCap_KnockbackAway_DeadIgnoresHits()
    {
        Begin();
        C_敌人AI_XiaoGuaGua gua = Find<C_敌人AI_XiaoGuaGua>();
        Vector2 left = gua.transform.position - new Vector3(1, 0, 0);
        // Stagger 5 is below the threshold, so no hit state, but the hit from the left still
        // pushes it to the right.
        gua.BeAttack(1, 5, 10, left);
        Assert.NotEqual(受击, gua.当前状态_仅显示);
        Assert.True(gua._Rb2D.velocity.x > 0);
        foreach (float max in new[] { 40, 50, 60, 60 })
        {
            // Each pass adds exactly the missing stagger, so it reaches the threshold; the current
            // value resets to 0 and the maximum grows 40, 50, 60, then stays capped at 60.
            gua.BeAttack(1, gua._Data._Max僵直数值 - gua._Data._Curr僵直数值, 10, left);
            Assert.Equal(受击, gua.当前状态_仅显示);
            Assert.Equal((0, max), (gua._Data._Curr僵直数值, gua._Data._Max僵直数值));
            // Standing again lets the next pass trigger a fresh hit state.
            gua.ChangeState(站立);
        }
        // 100 damage kills it, after which a further hit changes neither HP nor the dead state.
        gua.BeAttack(100, 0, 0, left);
        float hp = gua._Data._CurrHP;
        gua.BeAttack(10, 100, 0, left);
        Assert.Equal((hp, 死亡), (gua._Data._CurrHP, gua.当前状态_仅显示));
    }

    [Fact]
    public void SmallEnemy_15WallBumpsInARow_FadesBackToStart_IgnoringHitsMeanwhile()
    {
        Begin();
        C_敌人AI_XiaoGuaGua gua = Alone<C_敌人AI_XiaoGuaGua>("小呱呱");
        Vector3 held = new Vector3(6, 1.5f, 0);
        // The player stands three units above, so the enemy keeps failing to reach it.
        Pc.transform.position = new Vector3(6, 4.5f, 0);
        // the wall between them holds the enemy where it is
        Assert.True(Until(() => { if (!gua._Is虚幻) { gua.transform.position = held; } return gua._Is虚幻; }, 20));
        Assert.False(gua._Is追击中);
        // A 10-point hit during the fade is ignored, so HP stays 60.
        gua.BeAttack(10, 0, 0, Vector2.zero);
        Assert.Equal(60, gua._Data._CurrHP);
        Assert.True(Until(() => !gua._Is虚幻, 1));
        // The fade ends with the enemy back exactly at its start position.
        Assert.Equal(gua._StartPos, (Vector2)gua.transform.position);
        Game.Run("wait 0.6");
        // Its sprite is fully opaque again 0.6 seconds later.
        Assert.Equal(1, gua._SR_Model.color.a);
    }
}
