using System.Collections;
using UnityEngine;

/// <summary>
/// The online start screen of a challenge; the online setup becomes the race being run.
/// </summary>
public class ChallengeSetup : MonoBehaviour
{
    public int Challenge_ID;
    public GameObject LoadingPref;

    void Start()
    {
        if (UserService.Instance && UserService.Instance.OnlineSetup != null)
            RaceEnvironment.Setup.Race = UserService.Instance.OnlineSetup;
    }

    // The start button: runs on GameManager, as this screen goes with the menu.
    public void StartRace()
    {
        GameManager.Instance.StartCoroutine(Race(UserService.Instance.OnlineSetup));
    }

    // Loads the race; the ghost's car is brought in beside the player's once the level is there.
    IEnumerator Race(RaceSetup setup)
    {
        GameEnvironment.LoadLevel(setup.SceneName, setup.Complicacy[0].SceneName, LoadingPref);
        while (RaceEnvironment.isLoading) yield return null;
        if (RaceRecorder.Instance.Name != "") Instantiate(RaceRecorder.Instance.RePlayPref);
    }
}
