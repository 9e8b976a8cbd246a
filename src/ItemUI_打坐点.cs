using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prompt for the 打坐点 interaction; it hands _Pos to GameManager when triggered.
/// </summary>
public class ItemUI_打坐点 : ItemUIBase<ItemUI_打坐点>
{
    public Button _Btn_打坐;
    public Vector2 _Pos;
    // Start is called before the first frame update
    void Start()
    {
        _Btn_打坐.onClick.AddListener(F_打坐);
    }

    // Update is called once per frame
    void Update()
    {
        if (!_m可见性) return;
        if (!GameManager._CanPlay) return;

        if (Input.GetKeyDown(PlayerController._Key_交互))
        {
            F_打坐();
        }
    }

    private void F_打坐()
    {
        // Button clicks reach this without Update's checks, so they are repeated here.
        if (!_m可见性) return;
        if (!GameManager._CanPlay) return;
        // Hides the prompt before handing _Pos to GameManager.F_打坐.
        _可见性 = false;
        GameManager.Instance.F_打坐(_Pos);
    }
}
