/*
 * Keeps this whole GameObject alive when new scenes load.
 */
using UnityEngine;

public class Dont_Destroy : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
}
