using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prompt for the 存档点 interaction; both the interact key and the button lead to F_上香.
/// </summary>
public class ItemUI_存档点 : ItemUIBase<ItemUI_存档点>
{
    public Button _Btn_存档;
    public AudioClip _AudioC_上香;

    // Start is called before the first frame update
    void Start()
    {
        _Btn_存档.onClick.AddListener(F_上香);
    }

    // Update is called once per frame
    void Update()
    {
        if (!_m可见性) return;
        if (!GameManager._CanPlay) return;

        if (Input.GetKeyDown(PlayerController._Key_交互))
        {
            F_上香();
        }
    }

    private void F_上香()
    {
        // Button clicks call this directly without going through Update, so both checks are
        // repeated here.
        if (!_m可见性) return;
        if (!GameManager._CanPlay) return;

        AudioManager.Instance.F_Play_SFX(_AudioC_上香);
        GameManager.Instance.F_上香(true);
    }
}
