/*
 * On every enable, shows or hides each listed panel according to
 * GameEnvironment.InternetConnected().
 */
using UnityEngine;

public class UI_Pnl_CheckInternet : MonoBehaviour {

    public GameObject[] NeedInternet;
    void OnEnable () {
        foreach (GameObject pnl in NeedInternet)
            pnl.SetActive(GameEnvironment.InternetConnected());
    }
}
