/*
 * Pauses the game while this panel is enabled, and lets the player edit the current car's steering
 * limits and driving aids. Enabling it stops time, mutes audio, hides the car controls and copies
 * the controller's values into the fields and toggles. Each public handler writes one edited value
 * back to the cached controller. Disabling the panel resumes play at normal speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tech : MonoBehaviour
{

    public InputField MaxSteerAngle;
    public InputField MaxSteerAngleXSpeed;
    public InputField XSpeed;
    public Toggle ABS, TCS, ESP;

    RCC_CarControllerV3 controller;
    void OnDisable()
    {
        GameGUI.Pause = false;
        RCC.Instance.CarControlUI.SetActive(true);
        Time.timeScale = 1;
        AudioListener.volume = GameEnvironment.SoundVolume / 2;
    }
    void OnEnable()
    {
        GameGUI.Pause = true;
        RCC.Instance.CarControlUI.SetActive(false);
        Time.timeScale = 0;
        AudioListener.volume = 0;
        // Looked up again on every enable, so the panel always edits the car CarManager holds at
        // that moment, and the handlers depend on this having run.
        controller = CarManager.Instance.GetComponent<RCC_CarControllerV3>();
        MaxSteerAngle.text = controller.steerAngle.ToString();
        MaxSteerAngleXSpeed.text = controller.highspeedsteerAngle.ToString();
        XSpeed.text = controller.highspeedsteerAngleAtspeed.ToString();
        ABS.isOn = controller.ABS;
        TCS.isOn = controller.TCS;
        ESP.isOn = controller.ESP;

    }
    public void MaxSteer()
    {
        // float.Parse uses the current culture; text that is not a number throws and leaves
        // steerAngle unchanged.
        controller.steerAngle = float.Parse(MaxSteerAngle.text);
    }
    public void MaxSteerX()
    {
        controller.highspeedsteerAngle = float.Parse(MaxSteerAngleXSpeed.text);
    }

    public void Spd()
    {
        controller.highspeedsteerAngleAtspeed = float.Parse(XSpeed.text);
    }
    public void OnABS()
    {
        controller.ABS = ABS.isOn;
    }

    public void OnTCS()
    {
        controller.TCS = TCS.isOn;
    }
    public void OnESP()
    {
        controller.ESP = ESP.isOn;
    }
}
