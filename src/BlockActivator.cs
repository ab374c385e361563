using UnityEngine;

/// <summary>
/// A track block; DeActivate turns every block off.
/// </summary>
public class BlockActivator : MonoBehaviour
{
    public static void DeActivate()
    {
        foreach (BlockActivator b in FindObjectsOfType<BlockActivator>())
            b.gameObject.SetActive(false);
    }
}
