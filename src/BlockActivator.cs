// A track block; DeActivate turns every block off.
using UnityEngine;

public class BlockActivator : MonoBehaviour
{
    public static void DeActivate()
    {
        foreach (BlockActivator b in FindObjectsOfType<BlockActivator>())
            b.gameObject.SetActive(false);
    }
}
