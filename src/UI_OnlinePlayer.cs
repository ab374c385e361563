/*
 * Fills a result card, either for the local player or, when a ghost is loaded, for its racer from
 * RaceRecorder. Score, position and credits (half the score, formatted with no decimals) come from
 * the LastTop entry at MeTopIdx or RaceTopIdx.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_OnlinePlayer : MonoBehaviour {

    public Text Name, Scores, Credits, Position;
    public Image CarPic;
    public bool Local;

    // Use this for initialization
    void Start()
    {
        int idx = UI_Online.MeTopIdx;
        int CarId = 0;
        UserService.TopListItem TLI = null;
        // An empty recorder Name means no ghost is loaded, so a non-local card also shows the
        // local player.
        if (Local || RaceRecorder.Instance.Name == "")
        {
            Name.text = MyPlayerPrefs.GetString("CurentName", "Anonymous");
            CarId = CarManager.Instance.Car_ID;
            TLI = UI_Online.LastTop[idx];
        }
        else
        {
            idx--;
            Name.text = RaceRecorder.Instance.Name;
            CarId = RaceRecorder.Instance.CarId;
            TLI = UI_Online.LastTop[UI_Online.RaceTopIdx];
        }
        if (Scores) Scores.text = TLI.score + " Pt.";
        if (CarPic) CarPic.sprite = GameEnvironment.GetCarByIdx(CarId).CarPic;
        if (Credits) Credits.text = (TLI.score / 2).ToString("f0")+" Cr .";
        if (Position) Position.text = TLI.position.ToString();
    }
}
