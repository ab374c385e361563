/*
 * Turns the vignette and chromatic aberration effect on the assigned Camera object on or off; both
 * calls fail if it lacks that component.
 */
using UnityEngine;
public class Vig_tog : MonoBehaviour
{
    public GameObject Camera;
    void Start()
    {
    }
    void Update()
    {
    }
    public void On()
    {
        Camera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = true;
    }
    public void Off()
    {
        Camera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().enabled = false;
    }
}
