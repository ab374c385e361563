/*
 * Tests the gamepad service, the layout setup overlay, pad-driven buttons, car driving and pointer
 * focus. Scene resets the service's static connection flag and callbacks, because statics outlive
 * each test. It can also save layout L, and it builds an event system, an input module, a
 * PointFocus and the service. Pad changes the joystick list and advances host time, and every
 * assert about connection state comes after it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GamePadService;

public class GamepadTests : HostTest
{
    /// <summary>
    /// K is the PlayerPrefs key the layout for the pad is stored under. It matches Pad's joystick
    /// name except for case. L is a |-separated layout, and its empty entry is kept in place.
    /// </summary>
    const string K = "WIRELESS CONTROLLER PS4_GamePad", L = "Key0|Key1|Axis3|Axis4|Key5|Key2|Key7|Key6||-Axis2|Axis1";
    EventSystem es;
    StandaloneInputModule im;
    PointFocus pf;

    void Scene(GameObject pref = null, bool saved = true)
    {
        GamePadConnected = false;
        OnGamePadConnect = OnGamePadDisconnect = null;
        if (saved) PlayerPrefs.SetString(K, L);
        Host.Build(() =>
        {
            es = UI<EventSystem>("ES");
            im = es.gameObject.AddComponent<StandaloneInputModule>();
            pf = UI<PointFocus>("PF");
            pf.Pointer = (RectTransform)UI("Ptr", pf.transform).transform;
            new GameObject("S").AddComponent<GamePadService>().GamePadSetupPref = pref;
        });
    }

    static void Pad(bool on)
    {
        // The pad is listed second, after an empty name.
        Input.joystickNames = on ? new[] { "", "Wireless Controller PS4" } : new string[0];
        Host.Run(2.1f);
    }

    [Fact]
    public void ServiceFindsPadLoadsLayoutAndTells()
    {
        // With no saved layout, connecting spawns the setup prefab and Accel reads Axis5. With L
        // saved, no overlay appears, Accel reads Axis3 and the input module takes its axes from L.
        Scene(Host.Prefab(null, () => new GameObject("Setup")), false);
        int on = 0, off = 0;
        OnGamePadConnect = () => on++; OnGamePadDisconnect = () => off++;
        Pad(true);
        Assert.Equal((true, "Axis5"), (GamePadConnected, CurrentGamePad.Accel));
        Object.Destroy(GameObject.Find("Setup(Clone)"));
        Pad(false);
        // The connect callback and the disconnect callback have each fired once.
        Assert.Equal((1, 1, false), (on, off, GamePadConnected));
        PlayerPrefs.SetString(K, L);
        Pad(true);
        Assert.Equal(2, on);
        Assert.Equal((null, "Axis3"), (GameObject.Find("Setup(Clone)"), CurrentGamePad.Accel));
        Assert.Equal(("Axis1", "-Axis2", "Key0", "Key1"), (im.horizontalAxis, im.verticalAxis, im.submitButton, im.cancelButton));
    }

    [Fact]
    public void OverlayBindsStepsSavesAndGivesFocusBack()
    {
        var pref = Host.Prefab(null, () =>
        {
            var s = UI<GamePadSetup>("Setup");
            s.DeviceTxt = UI<Text>("D", s.transform);
            s.CommentTxt = UI<Text>("C", s.transform);
            // The overlay walks through two bindings in order: the accelerator first, then the
            // vertical axis.
            s.List = new[] { new GamePadInput { Key = GamePad.Axes.Accel, Comment = "GamePad.Accel" }, new GamePadInput { Key = GamePad.Axes.Vertical } };
            return s.gameObject;
        });
        Scene(pref, false);
        var pause = UI("P", null, false).AddComponent<GamePause>();
        Pad(true);
        var o = Object.FindObjectOfType<GamePadSetup>();
        // Opening setup while the overlay is already up does not add a second one.
        pause.OpenGamePadSetup();
        Assert.Single(Object.FindObjectsOfType<GamePadSetup>());
        Assert.Equal("GAMEPAD SETUP", o.DeviceTxt.text);
        // While the overlay is up, the event system and the pointer focus are disabled.
        Assert.False(es.enabled || pf.enabled);
        Host.Run(1.5f);
        Assert.Equal("Press the accelerator", o.CommentTxt.text);
        // The accelerator binds to the pressed Axis4. Holding Axis6 at -1 then binds vertical as
        // "-Axis6", which ends the overlay and saves the layout.
        Input.SetAxis("Axis4", 1); Host.Frames(2); Input.SetAxis("Axis4", 0);
        Host.Run(1.5f);
        Input.SetAxis("Axis6", -1);
        Host.Run(1.2f);
        Assert.False(o);
        Assert.Equal("Key1|Key2|Axis4||Key5|Key0|Key9|Key8|Key3|-Axis6|Axis1", PlayerPrefs.GetString(K));
        Assert.True(EventSystem.current == es && pf.enabled);
        Assert.Equal("-Axis6", im.verticalAxis);
        pause.OpenGamePadSetup();
        // After closing, opening again creates exactly one overlay.
        Assert.Single(Object.FindObjectsOfType<GamePadSetup>());
    }

    [Fact]
    public void PadButtonClicksOncePerPress()
    {
        Scene();
        int n = 0;
        GamePadButton B(GamePad.Axes k)
        {
            var b = UI<Button>("B");
            b.onClick.AddListener(() => n++);
            var p = b.gameObject.AddComponent<GamePadButton>();
            p.Key = k; return p;
        }
        var e = B(GamePad.Axes.Accel);
        Host.Frame();
        Pad(true);
        B(GamePad.Axes.Accel);
        var u = B(GamePad.Axes.ChangeView);
        // Axis3 goes 1, 0.95, 0.5, 1 over four frames. The three buttons together click twice, and
        // both e and u end disabled.
        foreach (var v in new[] { 1f, 0.95f, 0.5f, 1f }) { Input.SetAxis("Axis3", v); Host.Frame(); }
        Assert.Equal(2, n);
        Assert.False(e.enabled || u.enabled);
    }

    [Fact]
    public void PadDrivesShownCar()
    {
        Scene();
        Pad(true);
        var car = new GameObject("Car").AddComponent<RCC_CarControllerV3>();
        new GameObject("GM").AddComponent<GameManager>().Current_Shown_Car = car.gameObject;
        car.gameObject.AddComponent<CustomRCCControl>();
        car.canControl = false;
        // Axis3 at 2 still gives gas 1, and Axis4 at -1 gives brake 0. Nothing reaches the car
        // while canControl is false.
        Input.SetAxis("Axis3", 2); Input.SetAxis("Axis4", -1); Input.SetAxis("Axis1", -0.5f); Input.SetAxis("Key5", 1);
        Host.Frame();
        Assert.Equal(0, car.gasInput);
        car.canControl = true;
        Host.Frame();
        Assert.Equal((1f, 0f, -0.5f, 1f), (car.gasInput, car.brakeInput, car.steerInput, car.handbrakeInput));
        // With the handbrake name cleared and Key5 released, handbrakeInput keeps its last value
        // of 1.
        CurrentGamePad.HandBrake = ""; Input.SetAxis("Key5", 0);
        Host.Frame();
        Assert.Equal(1, car.handbrakeInput);
    }

    [Fact]
    public void FocusFollowsSelectionAndScrolls()
    {
        Scene();
        ScrollFocused item = null;
        Host.Build(() =>
        {
            var view = UI<ScrollRect>("View", UI<Canvas>("Canvas").transform);
            view.content = (RectTransform)UI("Content", view.transform).transform;
            view.content.sizeDelta = new Vector2(400, 100);
            item = UI<ScrollFocused>("Item", view.content);
            item.Scroll = view;
            item.FocusOnEnable = true;
            // The item is scaled 2 and offset 250 inside a 400-wide content. The pointer is
            // parented to it at scale 0.5, and the content moves to x -200.
            item.transform.localPosition = new Vector3(250, 0, 0);
            item.transform.localScale = Vector3.one * 2;
        });
        Pad(true);
        Assert.Equal(item.gameObject, es.currentSelectedGameObject);
        var p = pf.Pointer;
        Assert.Equal((true, item.transform, 0.5f), (p.gameObject.activeSelf, p.parent, p.localScale.x));
        Assert.Equal(-200, item.Scroll.content.position.x, 3);
        // Disconnecting clears the selection. Reconnecting while the item is inactive leaves the
        // pointer hidden under PointFocus.
        Pad(false);
        Assert.Null(es.currentSelectedGameObject);
        item.gameObject.SetActive(false);
        Pad(true);
        Assert.Equal((false, pf.transform), (p.gameObject.activeSelf, p.parent));
    }
}
