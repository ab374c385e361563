/*
 * Keeps the menu's screens and its Instance; To_Deals_Screen shows the deals screen and hides the
 * main menu when one is set.
 */
using UnityEngine;

/// <summary>
/// Switches the menu's screens.
/// </summary>
public class Menu_Manager : MonoBehaviour
{
    public static Menu_Manager Instance;
    public GameObject Deals_Menu;
    public GameObject Main_Menu;

    void Awake()
    {
        Instance = this;
    }

    public void To_Deals_Screen()
    {
        Deals_Menu.SetActive(true);
        if (Main_Menu) Main_Menu.SetActive(false);
    }
}
