/*
 * Keeps one manager alive across scene loads: the first to wake claims Instance, stays through
 * loads and loads the settings, and later copies destroy themselves. Start reads the money and the
 * selected car id from MyPlayerPrefs; the money goes back on pause or quit. Main_Menu_Car_Spawn
 * uses the selected id to show one copy of that car in the menu.
 */
using UnityEngine;

/// <summary>
/// The game's manager, kept across loads: money, the selected car, the menu car and the music.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int Player_Money;
    public int Selected_Car_ID;
    public GameObject Current_Shown_Car;
    public Transform CarSpawnPoint;
    public AudioSource Music;

    void Awake()
    {
        // A copy from a reloaded scene returns here, so it never replaces Instance or loads the
        // settings again.
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        GameEnvironment.LoadSettings();
    }

    public void Start()
    {
        // With nothing saved yet, both start at 0.
        Player_Money = MyPlayerPrefs.GetInt("Player_Money", 0);
        Selected_Car_ID = MyPlayerPrefs.GetInt("Selected_Car_ID", 0);
    }

    // The money is stored under the key Start reads when the app pauses or quits.
    void OnApplicationPause(bool pause)
    {
        if (pause) OnApplicationQuit();
    }

    void OnApplicationQuit()
    {
        MyPlayerPrefs.SetInt("Player_Money", Player_Money);
        MyPlayerPrefs.Save();
    }

    public void Main_Menu_Car_Spawn()
    {
        // Removing the previous car first keeps only one shown at a time.
        if (Current_Shown_Car) Destroy(Current_Shown_Car);
        Current_Shown_Car = null;
        CarManager car = GameEnvironment.GetCarByIdx(Selected_Car_ID);
        if (!car) return;
        Current_Shown_Car = Instantiate(car.gameObject);
        // Without a CarSpawnPoint the car stands at the world origin, unrotated.
        Current_Shown_Car.transform.position = CarSpawnPoint ? CarSpawnPoint.position : Vector3.zero;
        Current_Shown_Car.transform.rotation = CarSpawnPoint ? CarSpawnPoint.rotation : Quaternion.identity;
    }

    /// <summary>
    /// The control scheme is saved as 1, 2 or 3 under Control_Type.
    /// </summary>
    public void Controls_UI() { MyPlayerPrefs.SetInt("Control_Type", 1); }
    public void Controls_Accelerometer() { MyPlayerPrefs.SetInt("Control_Type", 2); }
    public void Controls_Wheel() { MyPlayerPrefs.SetInt("Control_Type", 3); }
}
