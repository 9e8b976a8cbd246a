/*
 * Plays the booted game through scripted Game.Run commands (click, key, down and up, wait in
 * seconds) and checks shrines, meditation, teleports, bells, tutorials, pause, tips, camera and
 * audio. Each test starts from the menu through Start, then reads state from the GameManager
 * singleton, its player controller and the save JSON kept in PlayerPrefs under "PlayerData".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The world and the in-game UI.
public class World
{
    /// <summary>
    /// Map1 point 2 links to Map2 point 1, as the teleport test checks.
    /// </summary>
    private const string Map1 = "Map_黑风山_01_苍狼林_前山1", Map2 = "Map_黑风山_02_苍狼林_后山";

    private static GameManager GM => GameManager.Instance;

    private static PlayerController PC => GameManager.Instance._Pub_PC;

    /// <summary>
    /// Parsed anew on every read, so edits to the result persist only if written back, as the
    /// chapter-hint test does.
    /// </summary>
    private static PlayerItemDataInfo Saved => JsonUtility.FromJson<PlayerItemDataInfo>(PlayerPrefs.GetString("PlayerData"));

    private static ItemUI_能量条 Gourd => Object.FindObjectOfType<UI_InGame_Main>()._能量条_酒;

    private static Text Label(string name) => Game.Find(name).GetComponent<Text>();

    /// <summary>Starts the game from the menu.</summary>
    private static void Start(bool keepSaves = false)
    {
        // Passing keepSaves true lets a save edited before the restart be read by the new run.
        Game.Boot(keepSaves);
        Game.Run("click 开始游戏", "wait 2");
    }

    private static void Teleport(string map, int point)
    {
        GM.F_通过传送区域切换场景(map, point);
        // Two seconds covers the switch: the teleport test sees the mask still up at 0.5 s and
        // play back by 2 s.
        Game.Run("wait 2");
    }

    [Fact]
    public void Shrine_E_SavesTheMap_WakesThereWithFullHPAndGourd()
    {
        Start();
        // These inputs lower the gourd fill, so the refill after resting can be seen.
        Game.Run("key R", "wait 1", "key D 20");
        Assert.True(Gourd._Img_实.fillAmount < 1f);
        // Low HP and a killed enemy 1_1 give the rest something to restore.
        PC._Curr生命 = 40;
        GM.F_EnemyDie("1_1");
        GM.F_Get_ItemUI_存档点();
        Game.Run("wait 0.1", "key E", "wait 0.5");
        // Mid-rest, play is locked and the mask mostly opaque, yet map id 1 is already saved.
        Assert.False(GameManager._CanPlay);
        Assert.True(GM._UI_InGame._CG_遮罩.alpha > 0.5f);
        Assert.Equal(1, Saved._上香地图ID);

        Game.Run("wait 2");
        Assert.Equal(new Vector2(-4, 0), (Vector2)PC.transform.position);
        Assert.Equal(PC._Max生命, PC._Curr生命);
        Assert.Equal(1f, Gourd._Img_实.fillAmount);
        Assert.True(GM.F_EnemyCanInit("1_1"));
        Assert.True(GameManager._CanPlay);
        Assert.Equal(0f, GM._UI_InGame._CG_遮罩.alpha);
    }

    [Fact]
    public void Shrine_OnAMapWithoutOne_SavesNothing_WakesAtTheStart()
    {
        Start();
        // Offering on Map2 saves -1 as the map id, and the player wakes back on Map1 at (-8, 0).
        Teleport(Map2, 1);
        GM.F_Get_ItemUI_存档点();
        Game.Run("wait 0.1", "click 上香", "wait 2.5");

        Assert.Equal(-1, Saved._上香地图ID);
        Assert.Equal(Map1, SceneManager.GetActiveScene().name);
        Assert.Equal(new Vector2(-8, 0), (Vector2)PC.transform.position);
        Assert.True(GameManager._CanPlay);
    }

    [Fact]
    public void Meditation_FirstTimeALevel_SitsThere_StandsUpOnAKey_SecondTimeNoXP()
    {
        Start();
        // Moving the meditation point to (-5, 0) shows that E places the player on the point, not
        // where they stood.
        GM.F_Get_ItemUI_打坐点()._Pos = new Vector2(-5, 0);
        Game.Run("wait 0.1", "key E");
        Assert.Equal("打坐", PC._Ani.CurrentClipName);
        Assert.Equal(new Vector2(-5, 0), (Vector2)PC.transform.position);
        Assert.Equal(1, PC._Curr等级);
        Assert.Equal(1, Saved._Player等级);
        Assert.False(Saved._第一次打坐);

        // One A press after a second keeps the pose; a second press half a second later ends it.
        Game.Run("wait 1", "key A");
        Assert.Equal("打坐", PC._Ani.CurrentClipName);
        Game.Run("wait 0.5", "key A");
        Assert.NotEqual("打坐", PC._Ani.CurrentClipName);

        // Sitting again at a new point still plays the pose but grants no level and leaves saved
        // XP at 0.
        GM.F_Get_ItemUI_打坐点()._Pos = new Vector2(-6, 0);
        Game.Run("wait 0.1", "key E");
        Assert.Equal("打坐", PC._Ani.CurrentClipName);
        Assert.Equal(1, PC._Curr等级);
        Assert.Equal(0f, Saved._Player经验);
    }

    [Fact]
    public void Teleport_ToTheLinkedPointOfTheNextMap_PlayableAgain()
    {
        Start();
        MySceneManager.Instance.F_Get_传送区域_NextMapName(Map1, 2, out string next, out int point);
        Assert.Equal((Map2, 1), (next, point));

        GM.F_通过传送区域切换场景(next, point);
        // Half a second in, the switch is still running: play locked, mask up.
        Game.Run("wait 0.5");
        Assert.False(GameManager._CanPlay);
        Assert.True(GM._UI_InGame._CG_遮罩.alpha > 0.5f);
        Game.Run("wait 1.5");
        Assert.Equal(Map2, SceneManager.GetActiveScene().name);
        // The player arrives at (-10, 0), the teleport point asserted in Rules; holding D then
        // moves them.
        Assert.Equal(new Vector2(-10, 0), (Vector2)PC.transform.position);
        Assert.True(GameManager._CanPlay);
        Game.Run("key D 20");
        Assert.True(PC.transform.position.x > -9.5f);
    }

    [Fact]
    public void Teleport_BadNameOrPoint_DoesNothing()
    {
        Start();
        MySceneManager.Instance.F_Get_传送区域_NextMapName(Map1, 9, out string next, out int point);
        Assert.Equal(("", -1), (next, point));

        // An empty name and point ids 0 and -1 are all ignored: the scene, play state and clear
        // mask stay as they were.
        foreach ((string map, int id) in new[] { ("", 1), (Map2, 0), (Map2, -1) })
        {
            GM.F_通过传送区域切换场景(map, id);
        }
        Game.Run("wait 2");
        Assert.Equal(Map1, SceneManager.GetActiveScene().name);
        Assert.True(GameManager._CanPlay);
        Assert.Equal(0f, GM._UI_InGame._CG_遮罩.alpha);
    }

    [Fact]
    public void Bells_Saved_AnIdOutOfRangeChangesNothing()
    {
        Start();
        // Flags are indexed by id, so id 1 sets index 1; ids 3 and -1 fall outside the three
        // flags.
        GM.F_敲钟(1);
        GM.F_敲钟(3);
        GM.F_敲钟(-1);
        Assert.Equal(new[] { false, true, false }, Saved._钟1);
    }

    [Fact]
    public void Tutorials_DialogueStopsTime_SavedSeen_TheSecondUnlocks定身术()
    {
        Start();
        // Walking right for 1.2 s reaches the first tutorial; time stops and the seen flag is
        // saved as soon as it starts.
        Game.Run("down D", "wait 1.2", "up D");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameManager._CanPlay);
        Assert.True(Saved._教程_场景1教程);
        Assert.Equal("土地:", Label("说话人").text);
        Assert.StartsWith("天", Label("对话").text);
        // The first Space completes a line shown only in part, the next moves on to the next
        // speaker.
        Game.Run("key Space", "wait 0.3");
        Assert.Equal("天命人且慢，前面便是苍狼林。", Label("对话").text);
        Game.Run("key Space", "wait 0.3");
        Assert.Equal("天命人:", Label("说话人").text);
        for (int i = 0; i < 8; i++)
        {
            Game.Run("key Space", "wait 0.3");
        }
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameManager._CanPlay);
        Game.Run("wait 1");
        Assert.False(Game.Find("教程_场景1").transform.Find("土地").gameObject.activeSelf);
        Assert.NotNull(Game.Find("烟雾爆炸特效(Clone)"));

        // Placing the player at 8.5 and walking right reaches the second tutorial, whose end saves
        // its flag and shows the 定身术 icon.
        PC.transform.position = new Vector3(8.5f, 0);
        Game.Run("key D 20");
        Assert.Equal("土地:", Label("说话人").text);
        for (int i = 0; i < 8; i++)
        {
            Game.Run("key Space", "wait 0.3");
        }
        Assert.True(GameManager._CanPlay);
        Assert.True(Saved._教程_定身术教程);
        Assert.True(EngineHost.IsVisible(Game.Find("定身术").GetComponent<Image>()));
    }

    [Fact]
    public void ChapterHint_FirstEntryOnly_AndSeenTutorialsStayAway()
    {
        Start();
        Game.Run("wait 0.5");
        Assert.True(EngineHost.IsVisible(Label("章节名")));
        Assert.False(Saved._第一次进场景);
        // Marks the first tutorial seen and restarts keeping saves: no chapter name, no tutorial
        // object, and a long walk never locks play.
        PlayerItemDataInfo data = Saved;
        data._教程_场景1教程 = true;
        PlayerPrefs.SetString("PlayerData", JsonUtility.ToJson(data));
        PlayerPrefs.Save();

        Start(keepSaves: true);
        Assert.False(EngineHost.IsVisible(Label("章节名")));
        Assert.Null(Game.Find("教程_场景1"));
        Game.Run("key D 70");
        Assert.True(GameManager._CanPlay);
    }

    [Fact]
    public void Pause_EscOrButton_ShowsTimeAndLevel_ContinueOr改日再战()
    {
        Start();
        Game.Run("key Esc", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        // About one to two seconds have passed, shown as minutes then seconds with two decimals,
        // e.g. 0分01.37秒.
        Assert.Matches(@"^当前存档游玩时间\n0分0[12]\.\d\d秒$", Label("游戏时长").text);
        Assert.True(EngineHost.IsVisible(Label("等级数")));
        Assert.True(EngineHost.IsVisible(Object.FindObjectOfType<UI_InGame_Main>()._能量条_经验._Img_实));
        Game.Run("key Esc");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(EngineHost.IsVisible(Label("游戏时长")));

        Game.Run("click 暂停游戏");
        Assert.True(GameManager._暂停游戏);
        Game.Run("click 继续游戏");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager._暂停游戏);

        // 改日再战 returns to MainMenu within half a second, hiding the player and locking play.
        Game.Run("key Esc", "click 改日再战", "wait 0.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(PC.gameObject.activeSelf);
        Assert.False(GameManager._CanPlay);
    }

    [Fact]
    public void Pause_RefusedWhileNotPlayable()
    {
        Start();
        // The switch just started locks play, so both Esc and the direct call are refused.
        GM.F_通过传送区域切换场景(Map2, 1);
        Game.Run("key Esc");
        GM.F_暂停游戏();
        Assert.False(GameManager._暂停游戏);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(EngineHost.IsVisible(Label("游戏时长")));
    }

    [Fact]
    public void Tips_FadeInWithTheText_AndOut()
    {
        Start();
        GM.F_显示Tips("此路不通");
        Game.Run("wait 0.6");
        Assert.Equal("此路不通", Label("前路不通").text);
        Assert.True(EngineHost.IsVisible(Label("前路不通")));
        GM.F_隐藏Tips();
        Game.Run("wait 0.6");
        Assert.False(EngineHost.IsVisible(Label("前路不通")));
    }

    [Fact]
    public void Camera_FollowsInsideTheBounds_Parallax_Shake()
    {
        Start();
        Transform cameraPos = Game.Find("CameraPos").transform;
        // Half the visible width of an orthographic camera: size times aspect.
        float halfWidth = Camera.main.orthographicSize * Camera.main.aspect;
        GameSceneController.F_屏幕震动();
        Game.Run("wait 0.1");
        // Shake moves the camera's local position; half a second later it is back at zero.
        Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
        Game.Run("key D 20", "wait 0.5");
        Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);
        // Near the left bound at -12 the follow point stops half a screen inside, so the view
        // never passes the edge.
        Assert.Equal(-12 + halfWidth, cameraPos.position.x, 3);

        PC.transform.position = new Vector3(4, 0);
        Game.Run("wait 0.1");
        float x = PC.transform.position.x;
        Assert.Equal(new Vector3(x, 0, -15), cameraPos.position);
        // Layers shift against the player by 0.2, 0.12 and 0.05 of x; at x 4 that is -0.8, -0.48
        // and -0.2.
        Assert.Equal(-0.2f * x, Game.Find("前景层").transform.position.x, 3);
        Assert.Equal(-0.12f * x, Game.Find("背景层近").transform.position.x, 3);
        Assert.Equal(-0.05f * x, Game.Find("背景层远").transform.position.x, 3);

        PC.transform.position = new Vector3(29, 0);
        Game.Run("wait 0.1");
        Assert.Equal(30 - halfWidth, cameraPos.position.x, 3);
    }

    [Fact]
    public void Camera_StaysCentredOnANarrowMap()
    {
        Start();
        GameSceneController controller = Object.FindObjectOfType<GameSceneController>();
        // Bounds 10 apart; with the original disabled and a copy made after the change, the camera
        // holds at midpoint 5 though the player stands at 8.
        controller._Tsf_左边界.position = new Vector3(0, 0);
        controller._Tsf_右边界.position = new Vector3(10, 0);
        Object.Instantiate(controller);
        controller.enabled = false;
        PC.transform.position = new Vector3(8, 0);
        Game.Run("wait 0.1");
        Assert.Equal(new Vector3(5, 0, -15), controller._Tsf_CameraPos.position);
    }

    [Fact]
    public void MusicAndEffects_PauseSilencesOnlyEffects()
    {
        // Boot ends on the menu music; starting logs the click, then the level music.
        Assert.Equal("[audio] 云宫迅音", Audio(() => Game.Boot()).Last());
        Assert.Equal(new[] { "[audio] UI_点击", "[audio] 黑神话_悟空_BGM" }, Audio(() => Game.Run("click 开始游戏", "wait 2")));
        Assert.Equal(new[] { "[audio] 轻击" }, Audio(() => Game.Run("key J", "wait 0.3")));

        AudioClip effect = new AudioClip { name = "效果" }, music = new AudioClip { name = "音乐" };
        // While paused only the effect is dropped; music and the UI click still play.
        Game.Run("key Esc");
        Assert.True(AudioListener.pause);
        Assert.Equal(new[] { "[audio] 音乐", "[audio] UI_点击" }, Audio(() =>
        {
            AudioManager.Instance.F_Play_SFX(effect);
            AudioManager.Instance.F_Play_BGM(music);
            AudioManager.Instance.F_Play_UI_点击();
        }));

        Game.Run("click 继续游戏");
        Assert.False(AudioListener.pause);
        Assert.Equal(new[] { "[audio] 效果" }, Audio(() => AudioManager.Instance.F_Play_SFX(effect)));
    }

    /// <summary>
    /// Keeps only the audio lines logged while act runs.
    /// </summary>
    private static string[] Audio(System.Action act) => Game.Logged(act).Where(line => line.StartsWith("[audio]")).ToArray();
}
