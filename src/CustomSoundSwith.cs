/*
 * Publishes the last started instance statically so other code can stop its Sound through Off.
 */
using UnityEngine;

public class CustomSoundSwith : MonoBehaviour
{
    public static CustomSoundSwith Instance;
    public PlaySound Sound;
    public void OnDestroy()
    {
        Instance = null;
    }
    void Start()
    {
        Instance = this;
    }
    public void Off()
    {
        Sound.Stop();
    }
}
