/*
 * Runs a one-time tutorial when an object tagged Player enters this trigger, for whichever kind
 * `_Enum_教程类型` selects. Start reads that kind's saved flag from MyDataManager and deactivates the
 * object if the flag is already set. On the first entry the flag is set, GameManager starts the
 * tutorial and the data is saved. Then, 0.75 seconds later, F_土地离开 hides the child 土地 and spawns a
 * smoke effect at its position.
 */
using UnityEngine;

public class C_教程 : MonoBehaviour
{
    public Enum_教程类型 _Enum_教程类型;

    bool _已触发教程;

    GameObject _GO_土地;
    GameObject _GO_烟雾爆炸特效;
    void Start()
    {
        Transform _Tr_土地 = transform.Find("土地");
        _GO_土地 = _Tr_土地 != null ? _Tr_土地.gameObject : null;
        // The effect prefab is loaded only when the child exists, because F_土地离开 returns early
        // without it.
        if (_GO_土地 != null) 
        {
            _GO_烟雾爆炸特效 = Resources.Load<GameObject>("烟雾爆炸特效");
        }

        if (_Enum_教程类型 == Enum_教程类型.场景1教程)
        {
            _已触发教程 = MyDataManager.Instance._PlayerData._教程_场景1教程;
        }
        else if (_Enum_教程类型 == Enum_教程类型.定身术教程)
        {
            _已触发教程 = MyDataManager.Instance._PlayerData._教程_定身术教程;
        }

        if (_已触发教程)
        {
            gameObject.SetActive(false);
        }
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.LogError("C_教程<<collision<<Tag<<" + collision.tag);

        // With the Null kind no flag is read or written, so the first Player entry still saves and
        // schedules F_土地离开 but starts no tutorial.
        if (_已触发教程) { return; }
        Debug.LogError("C_教程<<_已触发教程<<false");

        if (collision.tag == "Player") 
        {
            // Set first, so any later trigger event returns at the check above.
            _已触发教程 = true;

            if (_Enum_教程类型 == Enum_教程类型.场景1教程)
            {
                Debug.LogError("C_教程<<tag<<场景1教程");

                MyDataManager.Instance._PlayerData._教程_场景1教程 = true;
                GameManager.Instance.F_开始教程(Enum_教程类型.场景1教程);
            }
            else if (_Enum_教程类型 == Enum_教程类型.定身术教程)
            {
                Debug.LogError("C_教程<<tag<<定身术教程");

                MyDataManager.Instance._PlayerData._教程_定身术教程 = true;
                GameManager.Instance.F_开始教程(Enum_教程类型.定身术教程);
            }

            Invoke("F_土地离开", 0.75f);
            MyDataManager.Instance.F_保存数据();

        }

    }

    void F_土地离开()
    {
        if (_GO_土地 == null) { return; }
        _GO_土地.SetActive(false);
        Instantiate(_GO_烟雾爆炸特效, _GO_土地.transform.position, Quaternion.identity);
    }
}
