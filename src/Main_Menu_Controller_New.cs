using UnityEngine;

/// <summary>
/// The main menu's controller: holds the main menu panel.
/// </summary>
public class Main_Menu_Controller_New : MonoBehaviour
{
    public static Main_Menu_Controller_New Instance;
    public GameObject Main_Menu;

    void Awake()
    {
        Instance = this;
    }
}
