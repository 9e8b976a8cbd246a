using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The main menu (scene 0) and the saves: jobs M1–M9 and W10.
public class MainMenu
{
    [Fact]
    public void M1_开始游戏_LoadsTheStartMap_PlayerPlayable()
    {
        Game.Boot();
        Game.Run("click 开始游戏", "wait 2");

        Assert.Equal("Map_黑风山_01_苍狼林_前山1", SceneManager.GetActiveScene().name);
        PlayerController pc = GameManager.Instance._Pub_PC;
        Assert.True(pc.gameObject.activeInHierarchy && GameManager._CanPlay);
        Assert.Equal(new Vector2(-8, 0), (Vector2)pc.transform.position);
        UI_InGame ui = GameManager.Instance._UI_InGame;
        Assert.Equal(0f, ui._CG_遮罩.alpha);
        Assert.Equal(1f, ui._CG.alpha);
        Assert.Equal("黑神话_悟空_BGM", AudioManager.Instance._AudioS_BGM.clip.name);
        Assert.True(GameManager.Instance._GameTime > 0.5f);

        Game.Run("key J", "wait 0.2");
        Assert.Equal("轻攻击1", pc._Ani.CurrentClipName);
    }
}
