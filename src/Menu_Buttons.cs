using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's buttons bar; Start (called again after login) shows the player's money.
/// </summary>
public class Menu_Buttons : MonoBehaviour
{
    public static Menu_Buttons Instance;
    public Text Money;

    void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        if (Money && GameManager.Instance) Money.text = GameManager.Instance.Player_Money.ToString();
    }
}
