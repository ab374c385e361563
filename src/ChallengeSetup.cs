using UnityEngine;

/// <summary>
/// The online start screen of a challenge; the online setup becomes the race being run.
/// </summary>
public class ChallengeSetup : MonoBehaviour
{
    public int Challenge_ID;

    void Start()
    {
        if (UserService.Instance && UserService.Instance.OnlineSetup != null)
            RaceEnvironment.Setup.Race = UserService.Instance.OnlineSetup;
    }
}
