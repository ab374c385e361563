/*
 * Holds a money reward until the application regains focus after GiveReward is called, and opens
 * the deals screen with its scroll content moved to a fixed horizontal offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickReward : MonoBehaviour
{
    public int reward;
    internal bool giv;
    public void GiveReward()
    {
        giv = true;
    }

    public void OnApplicationFocus(bool focus)
    {
        if (focus && giv)
        {
            giv = false;
            GameManager.Instance.Player_Money += reward;
        }
    }

    public void GoToSale()
    {
        Menu_Manager.Instance.To_Deals_Screen();
        RectTransform r = Menu_Manager.Instance.Deals_Menu.GetComponentInChildren<ScrollRect>().content;
        r.anchoredPosition = new Vector2(-2364, r.anchoredPosition.y);
    }
}
