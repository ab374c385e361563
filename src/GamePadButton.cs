/*
 * Lets a controller input press a UI Button. The binding for Key is read once at start, and the
 * button's onClick fires once per press.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GamePadButton : MonoBehaviour
{
    public GamePad.Axes Key;
    string axisName;
    bool down;
    void Start()
    {
        // The button stays disabled when no controller is connected at start, and also when Key
        // has no binding. Vertical and Horizontal have no case here, so for those keys axisName
        // stays null and the button is disabled.
        if (!GamePadService.GamePadConnected)
        {
            enabled = false;
            return;
        }
        switch (Key)
        {
            case GamePad.Axes.Cancel: axisName = GamePadService.CurrentGamePad.Cancel; break;
            case GamePad.Axes.Photo: axisName = GamePadService.CurrentGamePad.Photo; break;
            case GamePad.Axes.Accel: axisName = GamePadService.CurrentGamePad.Accel; break;
            case GamePad.Axes.Brake: axisName = GamePadService.CurrentGamePad.Brake; break;
            case GamePad.Axes.ChangeView: axisName = GamePadService.CurrentGamePad.ChangeView; break;
            case GamePad.Axes.HandBrake: axisName = GamePadService.CurrentGamePad.HandBrake; break;
            case GamePad.Axes.Nitro: axisName = GamePadService.CurrentGamePad.Nitro; break;
            case GamePad.Axes.Pause: axisName = GamePadService.CurrentGamePad.Pause; break;
            case GamePad.Axes.Submit: axisName = GamePadService.CurrentGamePad.Submit; break;
        }
        if (string.IsNullOrEmpty(axisName))
            enabled = false;
    }

    void Update()
    {
        // The down flag makes a held input fire once. It resets only after the value drops to 0.9
        // or below, so the next press fires again.
        if (Input.GetAxis(axisName) > 0.9f)
        {
            if (!down)
            {
                GetComponent<Button>().onClick.Invoke();
                down = true;
            }
        }
        else
        {
            down = false;
        }
    }
}
