/*
 * Main menu wiring. The volume sliders drive AudioManager's sources and are loaded from
 * PlayerPrefs. The start and restart buttons go to GameManager. The rest button plays an animator
 * trigger and saves the volumes. Like and coin run a one-time fill animation marked by
 * GameManager._已三连 being 1.2f. Time accumulation is off while the menu exists; OnDestroy turns it
 * back on and switches the BGM.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_MainMenu : MonoBehaviour
{
    public Button _Btn_开始游戏;
    public Button _Btn_重新开始;
    public Button _Btn_调戏休整;
    public Button _Btn_退出游戏;
    public Button _Btn_点赞;
    public Button _Btn_投币;
    public Button _Btn_收藏;

    public CanvasGroup _CG_三连成功文本提示;

    public AudioClip _AudioC_UI_三连;


    public Animator _Ani_Btn;

    public Slider _Slider_音乐;
    public Slider _Slider_音效;

    void Start()
    {
        // Listeners are added before the saved values are read, so a loaded value that differs
        // from the slider's current one fires the listener and reaches the audio sources.
        _Slider_音乐.onValueChanged.AddListener((val) =>
        {
            AudioManager.Instance._AudioS_BGM.volume = val;
        });
        // One slider sets both the UI and the gameplay sound-effect volume.
        _Slider_音效.onValueChanged.AddListener((val) =>
        {
            AudioManager.Instance._AudioS_UISFX.volume = val;
            AudioManager.Instance._AudioS_SFX.volume = val;
        });

        //读取玩家当前数值
        _Slider_音乐.value = PlayerPrefs.GetFloat("_Slider_音乐", 1f);
        // Both keys default to 1 when nothing has been saved.
        _Slider_音效.value = PlayerPrefs.GetFloat("_Slider_音效", 1f);


        GameManager._开启时间积累 = false;
        _Btn_开始游戏.onClick.AddListener(() =>
        {
            Debug.LogError("开始游戏");
            GameManager.Instance.F_直面天命();
            AudioManager.Instance.F_Play_UI_点击();
        });
        _Btn_重新开始.onClick.AddListener(() =>
        {
            Debug.LogError("开始游戏");
            GameManager.Instance.F_重新开始();
            AudioManager.Instance.F_Play_UI_点击();
        });
        _Btn_调戏休整.onClick.AddListener(() =>
        {
            AudioManager.Instance.F_Play_UI_点击();
            // Volumes are written to PlayerPrefs only when this button is pressed.
            _Ani_Btn.SetTrigger("切换调息休整");

            //保存玩家参数
            PlayerPrefs.SetFloat("_Slider_音乐",_Slider_音乐.value);
            PlayerPrefs.SetFloat("_Slider_音效",_Slider_音效.value);
            PlayerPrefs.Save();
        });
        _Btn_点赞.onClick.AddListener(() =>
        {
            F_三连();
        });
        _Btn_投币.onClick.AddListener(() =>
        {
            F_三连();
        });
        _Btn_收藏.onClick.AddListener(() =>
        {
            Application.OpenURL("https://video.example/watch/demo-video");
        });
        AudioManager.Instance.F_Play_BGM(AudioManager.Instance._AudioC_云宫迅音);
        _Btn_退出游戏.onClick.AddListener(() =>
        {
            Application.Quit();
        });

        Debug.LogError("GameManager._已三连<<"+GameManager._已三连);
        // F_三连 assigns exactly the literal 1.2f, so this same-literal comparison matches once that
        // has happened. Otherwise the success text stays hidden.
        if (GameManager._已三连 != 1.2f)
        {
            _CG_三连成功文本提示.alpha = 0f;
        }
    }
    private void F_三连()
    {
        Debug.LogError("GameManager._已三连<<" + GameManager._已三连);
        // Once the marker is set, later like or coin clicks do nothing.
        if (GameManager._已三连 != 1.2f)
        {
            AudioManager.Instance.F_Play_UISFX(_AudioC_UI_三连);
            GameManager._已三连 = 1.2f;
            //动画切换
            Image 点赞 = _Btn_点赞.transform.GetChild(0).GetComponent<Image>();
            // Each button's first child must carry an Image. The three fills run to 1 over 1s, and
            // when the 收藏 fill completes, all icons fade out over 0.5s and the success text fades
            // in.
            Image 投币 = _Btn_投币.transform.GetChild(0).GetComponent<Image>();
            Image 收藏 = _Btn_收藏.transform.GetChild(0).GetComponent<Image>();

            点赞.DOFillAmount(1, 1).SetEase(Ease.Linear);
            投币.DOFillAmount(1, 1).SetEase(Ease.Linear);
            收藏.DOFillAmount(1, 1).SetEase(Ease.Linear).OnComplete(() =>
            {
                点赞.DOFade(0, 0.5f);
                投币.DOFade(0, 0.5f);
                收藏.DOFade(0, 0.5f);

                _CG_三连成功文本提示.DOFade(1, 0.5f);
            });
          
        }
    }
    private void OnDestroy()
    {
        GameManager._开启时间积累 = true;
        AudioManager.Instance.F_Play_BGM(AudioManager.Instance._AudioC_黑神话_悟空_BGM);
    }
}
