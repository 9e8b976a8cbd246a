/*
 * Runs tutorial dialogues that pause the game. F_开始教程 picks one of the two configured dialogues by
 * tutorial type and hands it to F_开始对话, which shows the panel and starts Cor_对话. The coroutine
 * stops game time, types each line character by character, and moves on through key presses that
 * Update records in _CanNext. When the last line is done it unlocks 定身术 for that tutorial,
 * restores time and play, and hides the panel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One dialogue: the tutorial type used to find it, plus its lines shown in list order.
/// </summary>
[System.Serializable]
public class C_对话Item_Data
{
    public Enum_教程类型 _教程类型;
    public List<C_对话Item_Data_内容> _List_对话内容;
    public System.Action _结束对话回调;
}
[System.Serializable]
public class C_对话Item_Data_内容
{
    public Enum_对话框 _ID;
    public string _Text;
}

public class UI_InGame_教程 : MonoBehaviour
{
    public Image _Img_对话框;
    public Text _Text_说话的人Name;
    public Text _Text_对话文本;
    public CanvasGroup _CG;
    public List<Sprite> _List_对话框头像;

    [Header("设置")]
    public float _打字间隔 = 0.2f;
    [Space(10f)]
    public C_对话Item_Data _对话_场景1教程;
    public C_对话Item_Data _对话_定身术教程;


    /// <summary>
    /// Set by Update on any key press and cleared by the coroutine when it uses it. The first press
    /// finishes the typing and the next press goes to the next line.
    /// </summary>
    private bool _CanNext;
    void Start()
    {
        _CanNext = false;

        //默认值
        _CG.alpha = 0f;
        _CG.blocksRaycasts = false;
        this.gameObject.SetActive(false);
    }
    void Update()
    {
        if (Input.anyKeyDown)
        {
            _CanNext = true;
        }
    }

    public void F_开始教程(Enum_教程类型 教程类型)
    {
        // A type that matches neither dialogue does nothing. If both share a type, the 场景1
        // dialogue wins.
        if(_对话_场景1教程._教程类型 == 教程类型)//初始教程
        {
            F_开始对话(_对话_场景1教程);
        }
        else if (_对话_定身术教程._教程类型 == 教程类型)//定身术教程
        {
            F_开始对话(_对话_定身术教程);
        }
    }



    public void F_开始对话(C_对话Item_Data 对话Data)
    {
        // The object must be active before StartCoroutine, because Unity won't start a coroutine
        // on an inactive GameObject.
        this.gameObject.SetActive(true);
        _CG.alpha = 1f;
        _CG.blocksRaycasts = true;

        StartCoroutine(Cor_对话(对话Data));
    }
    IEnumerator Cor_对话(C_对话Item_Data 对话Data)
    {
        // With timeScale at 0, scaled waits would never finish, so every wait below uses real
        // time.
        Time.timeScale = 0f;
        GameManager._CanPlay = false;
        foreach(C_对话Item_Data_内容 item in 对话Data._List_对话内容)
        {
            //加载立绘
            _Img_对话框.sprite = _List_对话框头像[Mathf.Clamp((int)item._ID, 0, _List_对话框头像.Count - 1)];

            //初始化名字
            _Text_说话的人Name.text = item._ID.ToString()+":";

            //进入打字账户
            string 最终文本 = item._Text;
            // One realtime wait object is made per line and reused for each character and for the
            // wait for the next key.
            WaitForSecondsRealtime wfsr = new WaitForSecondsRealtime(_打字间隔);
            for (int i=0;i< 最终文本.Length;i++)
            {
                // Substring(0, i) shows i characters, so "abc" shows "", "a", "ab" and the full
                // text is set after the loop. Empty text skips the loop.
                string str = 最终文本.Substring(0, i);
                _Text_对话文本.text = str;
                
                if (_CanNext)
                {
                    _CanNext = false;
                    break;
                }
                yield return wfsr;
            }
            _Text_对话文本.text = 最终文本;

            while (true)
            {
                
                if (_CanNext)
                {
                    _CanNext = false;
                    break;
                }
                yield return wfsr;
            }
        }

        //教程结束->处理结束事件
        if (对话Data._教程类型 == Enum_教程类型.定身术教程)
        {
            GameManager.Instance.F_解锁定身术();
        }

        //回收
        Time.timeScale = 1f;
        GameManager._CanPlay = true;
        // Waits one frame, then clears any key press caught in that frame so it can't carry into
        // the next dialogue.
        yield return null;
        _CanNext = false;
        _CG.alpha = 0f;
        _CG.blocksRaycasts = false;
        this.gameObject.SetActive(false);
    }

}
