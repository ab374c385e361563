/*
 * Holds the race screen's shared state. Awake publishes Instance and Start applies the quality
 * choice to the listed objects. The two buttons reset the global pause and time scale before
 * loading a scene, and Finish copies the drift score into RaceEnvironment before showing the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The race screen: pause state, top bar, lap text, finish panel and its menu/restart buttons.
/// </summary>
public class GameGUI : MonoBehaviour
{
    public static GameGUI Instance;
    public static bool Pause;

    public GameObject Top;
    public GameObject ShootCamBtn;
    public GameObject FinishPanel;
    public Text Laps;
    public GameObject[] HiQualityOnly = new GameObject[0];
    public ParticleSystem[] Particles = new ParticleSystem[0];

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SetQuality();
    }

    void OnDestroy()
    {
        // The field is cleared only if it still points here, so a newer screen's Instance is kept.
        if (Instance == this) Instance = null;
    }

    public void ButtonToMainMenu()
    {
        // Pause and the time scale are static and outlive the scene, so they are reset before
        // leaving.
        Time.timeScale = 1;
        Pause = false;
        RaceEnvironment.isRace = false;
        SceneManager.LoadScene("MainMenu");
    }

    public void ButtonRestart()
    {
        Time.timeScale = 1;
        Pause = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Finish()
    {
        // The score is truncated, so 12.7 becomes 12.
        if (Drift_Score.Instance) RaceEnvironment.RaceScore = (int)Drift_Score.Instance.Score;
        FinishPanel.SetActive(true);
    }

    public void SetQuality()
    {
        foreach (GameObject g in HiQualityOnly)
            if (g) g.SetActive(GameEnvironment.QualityHi);
        foreach (ParticleSystem p in Particles)
            if (p) p.enableEmission = GameEnvironment.ParticleSettings > 0;
    }
}
