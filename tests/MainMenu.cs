/*
 * Drives the main menu of scene 0 through Game's boot and command helpers, then checks the active
 * scene, the player, the UI, the audio and the PlayerPrefs save. Each test first calls
 * Game.Boot(), which deletes the save file and resets the game's static fields. Several tests then
 * call Game.Boot(keepSaves: true) to start again over the same file and check what carried over.
 * PlayAndSave builds a known save for the restart and reload tests, and Volumes reads the audio
 * sources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The main menu (scene 0) and the saves.
public class MainMenu
{
    [Fact]
    public void 开始游戏_LoadsTheStartMap_PlayerPlayable()
    {
        Game.Boot();
        Game.Run("click 开始游戏", "wait 2");

        // After the 2-second wait the start map is active and the player stands at (-8, 0), the
        // start point used when no shrine is saved. The mask has faded out (alpha 0) and the
        // in-game UI is shown (alpha 1).
        Assert.Equal("Map_黑风山_01_苍狼林_前山1", SceneManager.GetActiveScene().name);
        PlayerController pc = GameManager.Instance._Pub_PC;
        Assert.True(pc.gameObject.activeInHierarchy && GameManager._CanPlay);
        Assert.Equal(new Vector2(-8, 0), (Vector2)pc.transform.position);
        UI_InGame ui = GameManager.Instance._UI_InGame;
        Assert.Equal(0f, ui._CG_遮罩.alpha);
        Assert.Equal(1f, ui._CG.alpha);
        Assert.Equal("黑神话_悟空_BGM", AudioManager.Instance._AudioS_BGM.clip.name);
        // The play time counts during the wait, so after 2 s it is well over 0.5.
        Assert.True(GameManager.Instance._GameTime > 0.5f);

        // A J press 0.2 s later already shows the first light swing, so the player takes input as
        // soon as the map is up.
        Game.Run("key J", "wait 0.2");
        Assert.Equal("轻攻击1", pc._Ani.CurrentClipName);
    }

    [Fact]
    public void 重新开始_ClearsTheSaveThat开始游戏WouldReuse()
    {
        Game.Boot();
        PlayAndSave();
        // Keeping the file means 重新开始 meets the save that PlayAndSave wrote, rather than an empty
        // one.
        Game.Boot(keepSaves: true);
        Game.Run("click 重新开始", "wait 2");

        PlayerController pc = GameManager.Instance._Pub_PC;
        Assert.Equal(new Vector2(-8, 0), (Vector2)pc.transform.position);
        Assert.True(GameManager._CanPlay && pc._Curr等级 == 0 && Game.Find("教程_场景1") != null);
        // The save holds about 2 s of play. Had the restart kept it, another 2-second wait would
        // give about 4 s, so a range of 1.9 to 2.1 shows the old time was dropped.
        Assert.InRange(GameManager.Instance._GameTime, 1.9f, 2.1f);
        PlayerItemDataInfo saved = JsonUtility.FromJson<PlayerItemDataInfo>(PlayerPrefs.GetString("PlayerData"));
        // Shrine map ID -1 stands for no shrine. With it the player starts at (-8, 0) and not at a
        // shrine point.
        Assert.Equal((0, 0f, -1), (saved._Player等级, saved._Player经验, saved._上香地图ID));
        Assert.False(saved._钟1.Any(b => b) || saved._教程_场景1教程 || saved._List_Name_Bool.Any(b => b._已击败));
    }

    [Fact]
    public void 调息休整_SlidersSetVolumes_SavedAndRestoredByTheNextStart()
    {
        Game.Boot();
        // The sliders move before any click, so the volumes apply live. The click after them also
        // writes the UI_点击 sound to standard error.
        Game.Run("slide 音乐 0.3", "slide 音效 0.6");
        Assert.Contains("[audio] UI_点击", Game.Logged(() => Game.Run("click 调息休整")));
        Assert.Equal((0.3f, 0.6f), Volumes());
        Assert.Equal("切换调息休整", Game.Find("菜单").GetComponent<Animator>().CurrentClipName);

        // The reboot reads the volumes back from the save, and the effects slider shows the saved
        // 0.6.
        Game.Boot(keepSaves: true);
        Assert.Equal((0.3f, 0.6f), Volumes());
        Assert.Equal(0.6f, Game.Find("音效").GetComponent<Slider>().value);
    }

    [Fact]
    public void 三连_Saved_MaxHpTimes1_2_SecondPressNothing_收藏OpensItsLink()
    {
        Game.Boot();
        // Escape and 改日再战 return to the menu, and 1.6 s lets the 点赞 action finish.
        Game.Run("click 开始游戏", "wait 2", "key Escape", "click 改日再战", "click 点赞", "wait 1.6");
        UI_MainMenu menu = Object.FindObjectOfType<UI_MainMenu>();
        Image icon = menu._Btn_收藏.transform.GetChild(0).GetComponent<Image>();
        // The static multiplier and the PlayerPrefs value must both read 1.2.
        Assert.Equal((1.2f, 1.2f), (GameManager._已三连, PlayerPrefs.GetFloat("已三连")));
        Assert.Equal((1f, 0f, 1f), (icon.fillAmount, icon.color.a, menu._CG_三连成功文本提示.alpha));

        // A second press of the group plays no UI_三连 sound, and the icon stays clear. 收藏 still
        // opens its link, written to the log as an OpenURL line.
        List<string> log = Game.Logged(() => Game.Run("click 投币", "wait 1.6", "click 收藏"));
        Assert.DoesNotContain("[audio] UI_三连", log);
        Assert.Equal(0f, icon.color.a);
        Assert.Contains("[OpenURL] https://video.example/watch/demo-video", log);

        Game.Boot(keepSaves: true);
        Assert.Equal(1f, Object.FindObjectOfType<UI_MainMenu>()._CG_三连成功文本提示.alpha);
        Game.Run("click 开始游戏", "wait 2");
        // Max HP is 100 × 1.2 = 120, compared to 3 decimals.
        Assert.Equal(120f, GameManager.Instance._Pub_PC._Max生命, 3);
    }

    [Fact]
    public void 退出游戏_EndsTheProgram_AndThePlayTimeIsSaved()
    {
        Game.Boot();
        // Only map time counts. 3 s of play plus the 0.5 s spent on the menu would exceed the 3.1
        // upper bound.
        Game.Run("click 开始游戏", "wait 3", "key Escape", "click 改日再战", "wait 0.5", "click 退出游戏");

        Assert.True(Application.QuitRequested);
        Assert.InRange(PlayerPrefs.GetFloat("游戏时长"), 2.5f, 3.1f);
    }

    [Fact]
    public void 教学_TogglesTheHelpPanel()
    {
        Game.Boot();
        Text help = Object.FindObjectOfType<UI_MainMenu_教学>()._CG.GetComponent<Text>();
        Game.Run("click 教学", "wait 0.3");
        Assert.True(EngineHost.IsVisible(help));
        Game.Run("click 教学", "wait 0.3");
        Assert.False(EngineHost.IsVisible(help));
    }

    [Fact]
    public void 作者_NameShowsItsLink_LinkOpens_ClickOnNoUiHidesIt()
    {
        Game.Boot();
        // Clicking an author name shows only that name's link, and the other author's link stays
        // absent.
        Game.Run("click torvenex", "wait 0.5");
        Text link = Game.Find("Link_torvenex").GetComponent<Text>();
        Assert.True(EngineHost.IsVisible(link) && Game.Find("Link_zaltatix") == null);

        List<string> log = Game.Logged(() => Game.Run("click Link_torvenex", "wait 0.5"));
        Assert.Contains("[OpenURL] https://creator.example/space/1002", log);
        Assert.True(EngineHost.IsVisible(link));
        // A click with no target lands on no UI element. That hides the link but leaves the name
        // itself visible.
        Game.Run("click", "wait 0.5");
        Assert.False(EngineHost.IsVisible(link));
        Assert.True(EngineHost.IsVisible(Game.Find("torvenex").GetComponent<Text>()));
    }

    [Fact]
    public void VersionLabel_ReadsVPlusTheVersion()
    {
        Game.Boot();
        // The label is "v" followed by the version string.
        Assert.Equal("v1.0.0", Object.FindObjectOfType<UI_版本号>().GetComponent<Text>().text);
    }

    [Fact]
    public void MenuButtonPointer_ShowsOnHover_HidesOnExit()
    {
        Game.Boot();
        Assert.DoesNotContain("▶", GameHost.View());
        Game.Run("hover 重新开始");
        // In the GameHost.View text the pointer line sits right after the hovered button. Carriage
        // returns are stripped so the match holds for either line ending.
        Assert.Contains("\"重新开始\"\n  \"▶\"\n  \"调息休整\"\n  \"退出游戏\"", GameHost.View().Replace("\r", ""));
        Game.Run("hover 调息休整");
        Assert.Contains("\"重新开始\"\n  \"调息休整\"\n  \"▶\"\n  \"退出游戏\"", GameHost.View().Replace("\r", ""));
        // A bare click ends the hover, and the pointer disappears.
        Game.Run("click");
        Assert.DoesNotContain("▶", GameHost.View());
    }

    [Fact]
    public void PlayTime_OnQuitOrEndOfInput_CarriesIntoTheNextRun()
    {
        Game.Boot();
        // "quit" ends the input after about 4 s of play, and the next boot loads that time, within
        // 3.5 to 4.2.
        Game.Run("click 开始游戏", "wait 4", "key Escape", "click 改日再战", "quit");
        Game.Boot(keepSaves: true);
        Assert.InRange(GameManager.Instance._GameTime, 3.5f, 4.2f);
    }

    [Fact]
    public void Save_WrittenByOneStart_IsReadByTheNext_开始游戏StartsAtTheShrine()
    {
        Game.Boot();
        PlayAndSave();
        Game.Boot(keepSaves: true);

        MyDataManager data = MyDataManager.Instance;
        PlayerItemDataInfo info = data._PlayerData;
        // 70 XP at level 0 ends at level 1 with 20 left over, so that level costs 50. Bell 2 sets
        // index 2 of _钟1, and the shrine is on map 1.
        Assert.Equal((1, 20f, 1), (info._Player等级, info._Player经验, info._上香地图ID));
        Assert.Equal(new[] { false, false, true }, info._钟1);
        Assert.True(info._教程_场景1教程 && !info._教程_定身术教程 && !info._第一次进场景);
        Assert.True(data.F_判断Boss是否已经击败("幽魂") && !data.F_判断Boss是否已经击败("金池长老"));
        Assert.InRange(GameManager.Instance._GameTime, 1.5f, 2.5f);

        Game.Run("click 开始游戏", "wait 2");
        PlayerController pc = GameManager.Instance._Pub_PC;
        // With the shrine of map 1 saved, 开始游戏 starts at (-4, 0), and the tutorial object is gone
        // because its flag is saved.
        Assert.Equal(new Vector2(-4, 0), (Vector2)pc.transform.position);
        Assert.True(pc._Curr等级 == 1 && Game.Find("教程_场景1") == null);
    }

    [Fact]
    public void BossRecords_AnUnknownName_CountsAsBeaten_AndIsNotRecorded()
    {
        Game.Boot();
        Game.Run("click 开始游戏", "wait 2");
        MyDataManager data = MyDataManager.Instance;
        string saved = PlayerPrefs.GetString("PlayerData");

        List<string> log = Game.Logged(() => data.F_击败Boss("无名小妖"));
        // An unknown boss name logs the failure, and the saved string stays exactly as it was. The
        // name never shows in the view, yet the query still reports it as beaten.
        Assert.Contains("击败Bosss失败<<无名小妖>>", log);
        Assert.Equal(saved, PlayerPrefs.GetString("PlayerData"));
        Assert.DoesNotContain("无名小妖", GameHost.View());
        Assert.True(data.F_判断Boss是否已经击败("无名小妖"));
        Assert.False(data.F_判断Boss是否已经击败("幽魂"));
    }

    /// <summary>Two plays (the second start saves ~2 s of play time), then the first tutorial, a level and 20 XP,
    /// bell 2, the shrine of map 1 and 幽魂 beaten.</summary>
    private static void PlayAndSave()
    {
        Game.Run("click 开始游戏", "wait 2", "key Escape", "click 改日再战", "wait 0.5", "click 开始游戏", "wait 2", "key D 60");
        // These four calls give the values the reload test reads back: level 1 with 20 XP, bell 2,
        // shrine 1 and 幽魂.
        GameManager.Instance.F_获得经验(70);
        GameManager.Instance.F_敲钟(2);
        MyDataManager.Instance.F_上香(1);
        MyDataManager.Instance.F_击败Boss("幽魂");
    }

    private static (float, float) Volumes()
    {
        AudioManager am = AudioManager.Instance;
        // The UI effects source and the in-game effects source must share one volume. The helper
        // returns the music volume, then the effects volume.
        Assert.Equal(am._AudioS_UISFX.volume, am._AudioS_SFX.volume);
        return (am._AudioS_BGM.volume, am._AudioS_UISFX.volume);
    }
}
