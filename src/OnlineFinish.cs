/*
 * Shows the result screen after an online race and reports it to analytics. Start decides the
 * outcome by comparing the recorded score with the race score, toggles the win and lose panels,
 * copies the local time into the ghost time text and sets RaceEnvironment.OpenOnline. It then
 * sends the outcome, race type, selected car and player money to both Unity Analytics and
 * Firebase. The static Instance points to this screen while it exists and is cleared when it is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using MelmeFen_CarShop;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Firebase.Analytics;
using Firebase;

public class OnlineFinish : MonoBehaviour
{
    internal static OnlineFinish Instance;
    public Text LocalTime,GhostTime, NewPosition;
    public GameObject LocWin,LocLoose;
    public GameObject Win, Loose;
    public GameObject Up, Down;
    public GameObject LoadingPref,PlayBtn;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        // A lower recorded score counts as a win, so a score of 50 against a race score of 60 sets
        // win to true.
        bool win = RaceRecorder.Instance.Scores < RaceEnvironment.RaceScore;
        // LocWin and Up follow win, while Win and Loose are set to the opposite of their names, so
        // each pair shows exactly one object.
        LocWin.SetActive(win);
        LocLoose.SetActive(!win);
        Win.SetActive(!win);
        Loose.SetActive(win);
        Up.SetActive(win);
        Down.SetActive(!win);
        GhostTime.text = LocalTime.text;
        RaceEnvironment.OpenOnline = true;

        string eventName = "Final_check";

        var paramerters = new Dictionary<string, object>();
                paramerters.Add("Win", win);
                paramerters.Add("Race", "Online");
                paramerters.Add("CarId", GameManager.Instance.Selected_Car_ID);
                paramerters.Add("Credits", GameManager.Instance.Player_Money);
                Analytics.CustomEvent(eventName,paramerters);

        // Firebase gets the outcome as the text "Win" or "Loose", whereas the Unity event above
        // gets the raw bool.
        FirebaseAnalytics.LogEvent(
                            FirebaseAnalytics.EventLevelEnd,
                            new Parameter("Finish", win ? "Win":"Loose"),
                            new Parameter("Race", "OnLine"),
                            new Parameter("CarId", GameManager.Instance.Selected_Car_ID),
                            new Parameter("Credits", GameManager.Instance.Player_Money)
                            );


    }
    private void OnDestroy()
    {
        Instance = null;
    }
    
}
