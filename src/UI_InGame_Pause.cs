/*
 * Pause panel that starts hidden and shows the current save's play time when opened. Its buttons
 * are wired so that resume asks GameManager to continue, the return button goes to the home page,
 * and the third button only plays a click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InGame_Pause : MonoBehaviour
{
    public Button _Btn_继续游戏;
    public Button _Btn_调戏休整;
    public Button _Btn_改日再战;
    public CanvasGroup _CG;
    public Text _Text_游戏时长;

    public void F_显示()
    {
        _CG.alpha = 1;
        _CG.blocksRaycasts = true;

        float 当前游戏时长 = GameManager.Instance._GameTime;
        // Example: 125.5 seconds gives 2 minutes and 5.5 seconds, shown as 2分05.50秒.
        int 分钟 = (int)(当前游戏时长 / 60);
        float 秒 = 当前游戏时长 - 分钟 * 60;
        _Text_游戏时长.text = $"当前存档游玩时间\n{分钟}分{秒.ToString("00.00")}秒";
    }
    public void F_隐藏()
    {
        _CG.alpha = 0;
        _CG.blocksRaycasts = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        F_隐藏();
        _Btn_继续游戏.onClick.AddListener(() =>
        {
            GameManager.Instance.F_继续游戏();
            AudioManager.Instance.F_Play_UI_点击();
        });
        _Btn_调戏休整.onClick.AddListener(() =>
        {
            AudioManager.Instance.F_Play_UI_点击();
        });
        _Btn_改日再战.onClick.AddListener(() =>
        {
            GameManager.Instance.F_返回主页();
            AudioManager.Instance.F_Play_UI_点击();
        });
    }
}
