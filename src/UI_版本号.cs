/*
 * Sets the attached Text to "v" followed by Application.version at start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UI_版本号 : MonoBehaviour
{
    void Start()
    {
        this.GetComponent<Text>().text = "v" + Application.version;
    }

}
