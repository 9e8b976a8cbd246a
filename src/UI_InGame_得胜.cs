/*
 * Victory banner. It sets the defeated name, then a coroutine disables play, slows time to a
 * tenth, fades the banner in on unscaled time and waits two real seconds before handing control
 * back. For the one name checked below, it also shows elapsed play time and freezes the game until
 * a left click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_InGame_得胜 : MonoBehaviour
{
    public CanvasGroup _CG;
    public Text _Text_Name;
    public Text _Text_用时;
    // Start is called before the first frame update
    void Start()
    {
        _CG.alpha = 0;
        _CG.blocksRaycasts = false;
    }

    public void F_显示得胜(string name)
    {
        _Text_Name.text = name;

        // Only this name triggers the time display and the freeze; every other name gets the short
        // display.
        bool 需要暂停游戏 = name == "金池长老";
        if(需要暂停游戏)
        {
            _Text_用时.gameObject.SetActive(true);

            float 当前游戏时长 = GameManager.Instance._GameTime;
            int 分钟 = (int)(当前游戏时长 / 60);
            float 秒 = 当前游戏时长 - 分钟 * 60;
            _Text_用时.text = $"用时:{分钟}分{秒.ToString("00.00")}秒";
        }
        else
        {
            _Text_用时.gameObject.SetActive(false);
        }

        StartCoroutine(Cor_显示得胜(需要暂停游戏));
    }

    IEnumerator Cor_显示得胜(bool 需要暂停游戏)
    {
        GameManager._CanPlay = false;
        _CG.blocksRaycasts = true;
        Time.timeScale = 0.1f;
        // SetUpdate(true) and the realtime wait keep the fade and the delay running while
        // timeScale is 0.1 or 0.
        _CG.DOFade(1, 0.25f).SetUpdate(true);
        yield return new WaitForSecondsRealtime(2);

        if (需要暂停游戏)
        {
            Time.timeScale = 0;
            // Polls every frame for a left click; yield return null keeps resuming even while
            // timeScale is 0.
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    GameManager._CanPlay = true;
                    Time.timeScale = 1;
                    _CG.DOFade(0, 0.25f).SetUpdate(true);
                    _CG.blocksRaycasts = false;
                    yield break;
                }
                yield return null;
            }
        }
        else
        {
            GameManager._CanPlay = true;
            Time.timeScale = 1;
            _CG.DOFade(0, 0.25f).SetUpdate(true);
        }
        _CG.blocksRaycasts = false;
    }
}
