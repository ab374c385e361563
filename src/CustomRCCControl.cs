/*
 * Each frame, on Switch or with a gamepad connected, copies the current gamepad's mapped axes into
 * the shown car's RCC controller.
 */
using UnityEngine;

public class CustomRCCControl : MonoBehaviour
{
    private bool ChangeView;
    RCC_CarControllerV3 rcc;
    void Start()
    {
    }
    void Update()
    {
        if (Application.platform != RuntimePlatform.Switch && !GamePadService.GamePadConnected) return;
        // The lookup repeats only until a controller is found and cached.
        if (GameManager.Instance && GameManager.Instance.Current_Shown_Car && !rcc)
            rcc = GameManager.Instance.Current_Shown_Car.GetComponent<RCC_CarControllerV3>();
        if (!rcc) return;
        if (rcc.canControl)
        {
            // An empty axis name means unmapped, so that input is left as it was.
            if (GamePadService.CurrentGamePad.Accel != "")
                rcc.gasInput = Mathf.Clamp01(Input.GetAxis(GamePadService.CurrentGamePad.Accel));
            if (GamePadService.CurrentGamePad.Brake != "")
                rcc.brakeInput = Mathf.Clamp01(Input.GetAxis(GamePadService.CurrentGamePad.Brake));
            if (GamePadService.CurrentGamePad.Horizontal != "")
                rcc.steerInput = Input.GetAxis(GamePadService.CurrentGamePad.Horizontal);
            if (GamePadService.CurrentGamePad.HandBrake != "")
                rcc.handbrakeInput = Input.GetAxis(GamePadService.CurrentGamePad.HandBrake);
        }
    }
}
