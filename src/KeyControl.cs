/*
 * Holds the touch driving controls down while the A, D, W, S or Space keys are held, but only when
 * running in the Windows editor.
 */
using UnityEngine;

public class KeyControl : MonoBehaviour
{
    public RCC_UIController Left;
    public RCC_UIController Right;
    public RCC_UIController Gaz;
    public RCC_UIController Brake;
    public RCC_UIController HandBrake;

    public void Start()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        { 
            // Removes only this component, so the game object and its controllers stay in place.
            Destroy(this);
        }
    }

    void Update ()
    {
        Left.pressing = Input.GetKey(KeyCode.A);
        Right.pressing = Input.GetKey(KeyCode.D);
        Gaz.pressing = Input.GetKey(KeyCode.W);
        Brake.pressing = Input.GetKey(KeyCode.S);
        HandBrake.pressing = Input.GetKey(KeyCode.Space);
    }

    

   
}
