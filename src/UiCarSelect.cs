/*
 * Respawns the main-menu car whenever this object is disabled, except while the application quits.
 */
using UnityEngine;

public class UiCarSelect : MonoBehaviour {

    bool quit;

	private void OnDisable()
	{
        if (quit) return;
        GameManager.Instance.Main_Menu_Car_Spawn();
    }

    private void OnApplicationQuit()
    {
        quit = true;
    }
}
