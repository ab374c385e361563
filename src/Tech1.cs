/*
 * Pauses the game while this panel is enabled, and lets the player tune the drone camera's motion
 * through text fields. OnEnable saves the car-control visibility and the time scale into ui and
 * tsc before zeroing time and volume, and OnDisable puts them back. The fields are filled from
 * DroneCamera.Instance only when one exists. Each Change handler parses one field and writes it
 * straight to DroneCamera.Instance, so the handlers need a drone camera to be present.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tech1 : MonoBehaviour
{
    [Header("Move")]
    public InputField MoveAngleSmoosh;
    public InputField minSpeed, maxSpeed, minDistance, maxDistance;
    [Header("Random")]
    public InputField UpDistance, DownDistance, MinUpDownPause, MaxUpDownPause, LeftRightDistance, ForwardBackDistance, MinMoveTime, MaxMoveTime, RollAngle, RollSmoosh;


    /// <summary>
    /// Holds the time scale seen on open, so closing restores that speed instead of forcing 1 as
    /// Tech does.
    /// </summary>
    private float tsc;
    private bool ui;

    RCC_CarControllerV3 controller;
    void OnDisable()
    {
        GameGUI.Pause = false;
        // Shows the car controls again only if they were shown on open; a replay keeps them hidden.
        RCC.Instance.CarControlUI.SetActive(ui);
        Time.timeScale = tsc;
        AudioListener.volume = GameEnvironment.SoundVolume / 2;
    }
    void OnEnable()
    {
        GameGUI.Pause = true;
        ui = RCC.Instance.CarControlUI.activeSelf;
        RCC.Instance.CarControlUI.SetActive(false);
        // Read before the zeroing below; reading it afterwards would store 0 and leave the game
        // frozen on close.
        tsc = Time.timeScale;
        Time.timeScale = 0;
        AudioListener.volume = 0;
        // Without a drone camera the fields keep whatever text they last had.
        if (!DroneCamera.Instance) return;
        // The MoveAngleSmoosh field edits dAngle; the field and member names differ.
        MoveAngleSmoosh.text = DroneCamera.Instance.dAngle.ToString();
        minSpeed.text = DroneCamera.Instance.minSpeed.ToString();
        maxSpeed.text = DroneCamera.Instance.maxSpeed.ToString();
        minDistance.text = DroneCamera.Instance.minDistance.ToString();
        maxDistance.text = DroneCamera.Instance.maxDistance.ToString();
        UpDistance.text = DroneCamera.Instance.UpDistance.ToString();
        DownDistance.text = DroneCamera.Instance.DownDistance.ToString();
        // The Min/Max pause fields map to UpDownPauseMin and UpDownPauseMax, whose names are
        // ordered the other way round.
        MinUpDownPause.text = DroneCamera.Instance.UpDownPauseMin.ToString();
        MaxUpDownPause.text = DroneCamera.Instance.UpDownPauseMax.ToString();
        LeftRightDistance.text = DroneCamera.Instance.LeftRightDistance.ToString();
        ForwardBackDistance.text = DroneCamera.Instance.ForwardBackDistance.ToString();
        MinMoveTime.text = DroneCamera.Instance.MinMoveTime.ToString();
        MaxMoveTime.text = DroneCamera.Instance.MaxMoveTime.ToString();
        RollAngle.text = DroneCamera.Instance.RollAngle.ToString();
        RollSmoosh.text = DroneCamera.Instance.RollSmoosh.ToString();
    }

    public void ChangeMoveAngleSmoosh()
    {
        // Text that float.Parse cannot read throws, and the camera value stays as it was.
        DroneCamera.Instance.dAngle = float.Parse(MoveAngleSmoosh.text);
    }

    public void ChangeminSpeed()
    {
        // Min and max are written independently, so nothing here stops a minimum from being set
        // above its maximum.
        DroneCamera.Instance.minSpeed = float.Parse(minSpeed.text);
    }

    public void ChangemaxSpeed()
    {
        DroneCamera.Instance.maxSpeed = float.Parse(maxSpeed.text);
    }
    public void ChangeminDistance()
    {
        DroneCamera.Instance.minDistance = float.Parse(minDistance.text);
    }
    public void ChangemaxDistance()
    {
        DroneCamera.Instance.maxDistance = float.Parse(maxDistance.text);
    }

    public void ChangeUpDistance()
    {
        DroneCamera.Instance.UpDistance = float.Parse(UpDistance.text);
    }

    public void ChangeDownDistance()
    {
        DroneCamera.Instance.DownDistance = float.Parse(DownDistance.text);
    }
    public void ChangeUpDownPauseMin()
    {
        DroneCamera.Instance.UpDownPauseMin = float.Parse(MinUpDownPause.text);
    }
    public void ChangeUpDownPauseMax()
    {
        DroneCamera.Instance.UpDownPauseMax = float.Parse(MaxUpDownPause.text);
    }
    public void ChangeLeftRightDistance()
    {
        DroneCamera.Instance.LeftRightDistance = float.Parse(LeftRightDistance.text);
    }
    public void ChangeForwardBackDistance()
    {
        DroneCamera.Instance.ForwardBackDistance = float.Parse(ForwardBackDistance.text);
    }
    public void ChangeMinMoveTime()
    {
        DroneCamera.Instance.MinMoveTime = float.Parse(MinMoveTime.text);
    }
    public void ChangeMaxMoveTime()
    {
        DroneCamera.Instance.MaxMoveTime = float.Parse(MaxMoveTime.text);
    }
    public void ChangeRollAngle()
    {
        DroneCamera.Instance.RollAngle = float.Parse(RollAngle.text);
    }
    public void ChangeRollSmoosh()
    {
        DroneCamera.Instance.RollSmoosh = float.Parse(RollSmoosh.text);
    }
}
