// Stands in for Unity's Standard Assets image effects: the vignette is a plain camera component whose enabled flag is toggled; nothing renders.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour { }
}
