using UnityEngine;

/// <summary>
/// Plays and stops one sound: its own AudioSource unless another is set.
/// </summary>
public class PlaySound : MonoBehaviour
{
    public AudioSource pAS;

    void Awake()
    {
        if (!pAS) pAS = GetComponent<AudioSource>();
    }

    public void Play()
    {
        pAS.Play();
    }

    public void Stop()
    {
        pAS.Stop();
    }
}
