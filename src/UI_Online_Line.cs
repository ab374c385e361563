/*
 * Each row of the online top list. Start clears the texts and wires View to run
 * UI_Online.StartView on GameManager and Race to UI_Online.StartRace. Both buttons use the UserId
 * that GetTopList stores in the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Online_Line : MonoBehaviour
{
    public int UserId;
    public Text Nom;
    public Text Name;
    public Text Score;
    public GameObject Me;
    public Button View;
    public Button Race;
    public GameObject[] Platform;

    // Use this for initialization
    void Start()
    {
        Nom.text = "";
        Name.text = "";
        Score.text = "";
        Me.SetActive(false);
        View.onClick.AddListener(ViewReplay);
        Race.onClick.AddListener(StartRace);
    }

    void ViewReplay()
    {
        GameManager.Instance.StartCoroutine(UI_Online.Instance.StartView(UserId));
    }
    void StartRace()
    {
        UI_Online.Instance.StartRace(UserId);
    }
}
