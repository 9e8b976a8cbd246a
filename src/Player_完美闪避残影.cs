/*
 * Afterimage that destroys its own game object two seconds after it starts.
 */
using UnityEngine;

public class Player_完美闪避残影 : MonoBehaviour
{
    void Start()
    {
        Invoke("F_延时销毁",2);
    }

    private void F_延时销毁()
    {
        Destroy(gameObject);
    }
}
