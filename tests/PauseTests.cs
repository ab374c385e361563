/*
 * Tests the pause, settings, tech, drone and key-control panels inside a race scene built in the
 * test process. Open builds a panel from its type by reflection: each public object field gets a
 * child named after it, and each parameterless method declared on the type gets a button wired to
 * it, so Press can find buttons by method name. Race registers a MainMenu and a Race scene, loads
 * Race, and can put it into the paused state that Resume and Resumed expect to be undone. Some
 * tests set shared static globals and put them back at the end.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameEnvironment;
using static Xunit.Assert;
using P = UnityEngine.PlayerPrefs;
using R = RaceEnvironment;

public class PauseTests : HostTest
{
	// as its prefab holds it
	static T Open<T>(Action<T> set = null, Type t = null) where T : Component
	{
		// m is assigned inside the Host.Build callback and read after Build returns.
		T m = null;
		Host.Build(() =>
		{
			// When a Type is passed, the component of that type is added and cast to T, so
			// RestartOrQuit can open three panel types as Component.
			m = (T)UI((t ??= typeof(T)).Name).AddComponent(t);
			// GetFields sees only public fields; statics and non-object fields such as floats are
			// skipped, GameObject fields get the child itself, and component fields get a new
			// component of the field's type on that child.
			foreach (var f in t.GetFields())
				if (!f.IsStatic && f.FieldType.IsSubclassOf(typeof(UnityEngine.Object)))
				{ var g = UI(f.Name, m.transform); f.SetValue(m, f.FieldType == typeof(GameObject) ? g : g.AddComponent(f.FieldType)); }
			// Each button is named after its method, so Press(m, "ButtonResume") reaches the
			// method through transform.Find.
			foreach (var h in H(t)) On(UI<Button>(h, m.transform).onClick, m, h);
			set?.Invoke(m);
		});
		return m;
	}
	/// <summary>
	/// Inherited methods are excluded by the DeclaringType check, and Wire pairs this list with the
	/// panel's selectables by index.
	/// </summary>
	static string[] H(Type t) => t.GetMethods().Where(x => x.DeclaringType == t && x.GetParameters().Length == 0).Select(x => x.Name).ToArray();
	/// <summary>
	/// The optional argument is passed through with the listener, for example the quality index 3
	/// given to SetQuality.
	/// </summary>
	static void On(UnityEventBase e, Component m, string n, object a = null) => e.AddPersistentListener(m, n, a);
	static void Press(Component m, string n) => Host.Click(m.transform.Find(n).gameObject);
	static void Click(Component c) => Host.Click(c.gameObject);
	/// <summary>
	/// Public field values in field order; null fields and values of other types drop out through
	/// OfType.
	/// </summary>
	static T[] Of<T>(Component m) => m.GetType().GetFields().Select(f => f.GetValue(m)).OfType<T>().ToArray();
	/// <summary>
	/// Setting text does not raise onEndEdit, so the event is invoked by hand with the same string.
	/// </summary>
	static void Edit(InputField f, string s) { f.text = s; f.onEndEdit.Invoke(s); }
	static void Wire(Component m)
	{
		var h = H(m.GetType()); var s = Of<Selectable>(m);
		// InputFields are wired through onEndEdit; any other selectable is cast to Toggle. The
		// i-th selectable calls the i-th method, so there must be at least as many methods as
		// selectables.
		for (int i = 0; i < s.Length; i++) On((s[i] as InputField)?.onEndEdit ?? (UnityEventBase)((Toggle)s[i]).onValueChanged, m, h[i]);
	}
	static void Race(bool p = true)
	{
		// The empty MainMenu scene exists so that ButtonToMainMenu has a scene to load.
		Host.Scene("MainMenu", () => { });
		// RCC and GameGUI go through Open so that their GameObject fields, which Shown reads,
		// exist as children.
		Host.Scene("Race", () => { UI<GameManager>("GM").Music = UI<AudioSource>("M"); UI<MouseCursor>("C"); Open<RCC>(); Open<GameGUI>(); });
		SceneManager.LoadScene("Race");
		// With p false the scene stays unpaused, for panels that the tests expect to pause the
		// game themselves.
		if (p) { GameGUI.Pause = true; Time.timeScale = AudioListener.volume = 0; foreach (var g in Shown()) g.SetActive(false); }
	}
	static GameObject[] Shown() => new[] { RCC.Instance.CarControlUI, GameGUI.Instance.Top, GameGUI.Instance.ShootCamBtn };
	static (bool, float, float) St() => (GameGUI.Pause, Time.timeScale, AudioListener.volume);
	/// <summary>
	/// Resumed volume is half of SoundVolume, for example 0.5 when SoundVolume is 1.
	/// </summary>
	static void Resumed() { Equal((false, 1f, SoundVolume / 2), St()); All(Shown(), g => True(g.activeSelf)); }
	/// <summary>
	/// The frame lets the panel's destruction take effect; a destroyed Unity object then converts
	/// to false.
	/// </summary>
	static void Resume(Component m) { Press(m, "ButtonResume"); Host.Frame(); False(m); Resumed(); }

	[Fact]
	public void MobilePause()
	{
		// Control_Type 2 is stored first, so the test can see SetTypeWheel change it to 3.
		P.SetInt("Control_Type", 2); P.SetInt("QualityHi", 0);
		R.isRace = R.Setup.Race.OnLine = GamePadService.GamePadConnected = true;
		Race();
		var p = Open<GamePause>(m =>
		{
			On(m.QualityHi.onValueChanged, m, "QualityChange");
			// The position prefab's instance appears as "Pos(Clone)", which the test later looks
			// up.
			m.GamePadObj.SetActive(false); m.PosSettingPref = Host.Prefab(null, () => UI("Pos"));
		});
		Host.Frame();
		var s = p.SettingSlider;
		// GamePadObj was set inactive above, so the expected true shows that the panel turns it on
		// for a connected gamepad, while the online race hides RestartButton.
		Equal((.5f, 1.5f, 1f, true, false, true, false), (s.minValue, s.maxValue, s.value, p.Quality.isOn, p.RestartButton.activeSelf, p.GamePadObj.activeSelf, p.SteeringObj.activeSelf));
		// The .7 stays as the gyro sensitivity; after the switch to wheel control the slider reads
		// 1, and the following .6 becomes WheelSens.
		s.value = .7f; Press(p, "SetTypeWheel");
		Equal((3, 1f), (P.GetInt("Control_Type"), s.value));
		s.value = .6f; Click(p.QualityHi);
		Press(p, "ButtonPositionSetting");
		True(GameObject.Find("Pos(Clone)") && !p.PausePanel.activeSelf);
		Resume(p);
		Equal((2, .7f), (QualitySettings.GetQualityLevel(), RCC_Settings.Instance.gyroSensitivity));
		// The globals are overwritten before LoadSettings to prove that .7, .6 and true were
		// stored, not just held in memory.
		GyroSens = WheelSens = 5; QualityHi = false; LoadSettings();
		Equal((.7f, .6f, true), (GyroSens, WheelSens, QualityHi));
		R.isRace = GamePadService.GamePadConnected = false;
	}

	[Fact]
	public void RestartOrQuit()
	{
		// Three panel types times two buttons gives six runs, each starting from a freshly loaded
		// race.
		foreach (var t in new[] { typeof(GamePause), typeof(GamePausePC), typeof(GamePauseSwitch) })
			foreach (var r in new[] { true, false })
			{
				Race(); var g = GameGUI.Instance;
				var m = Open<Component>(null, t);
				Host.Frame(); Press(m, r ? "ButtonRestart" : "ButtonToMainMenu");
				// Only a restart reloads the Race scene, so only then does GameGUI.Instance differ
				// from the one captured before.
				Equal((false, r ? "Race" : "MainMenu", r), ((bool)m, SceneManager.GetActiveScene().name, GameGUI.Instance != g));
			}
	}

	[Fact]
	public void PcPause()
	{
		// The cursor is hidden first, so the checks after it show the panel showing it and Resume
		// hiding it again.
		Race(); Cursor.visible = false;
		var p = Open<GamePausePC>(m =>
		{
			On(m.Low.onValueChanged, m, "SetQuality", 3); m.Resolution.captionText = UI<Text>("T");
			On(m.Sound.onValueChanged, m, "SetSoundVolume", "Sound"); On(m.Music.onValueChanged, m, "SetSoundVolume", "Music");
			On(m.Resolution.onValueChanged, m, "SetResolution"); On(m.WinMode.onValueChanged, m, "SetWinMode");
		});
		Equal((true, true, 1), (Cursor.visible, p.Hi.isOn, p.Resolution.value));
		// Dropdown index 0 is expected to give 1280x720, clicking WinMode leaves windowed mode,
		// and clicking Low runs SetQuality(3), which the test expects to end at quality level 0.
		p.Sound.value = .6f; p.Music.value = .4f; p.Resolution.value = 0; Click(p.WinMode); Click(p.Low);
		var r = Screen.currentResolution;
		Equal((1280, 720, false, .4f, 0), (r.width, r.height, Screen.fullScreen, GameManager.Instance.Music.volume, QualitySettings.GetQualityLevel()));
		Resume(p);
		False(Cursor.visible);
		// Everything is overwritten before LoadSettings, so the expected values must come from
		// storage.
		Screen.SetResolution(1, 1, true); SoundVolume = MusicVolume = 1; WinMode = false; PC_Setting = 0; LoadSettings();
		Equal((.6f, .4f, true, PCQSettings.Low, 1280, 720), (SoundVolume, MusicVolume, WinMode, PC_Setting, PC_Resolution.width, PC_Resolution.height));
	}

	[Fact]
	public void SwitchPause()
	{
		// The stored setting 2 is expected to show up as the Medium toggle being on.
		P.SetInt("PCSettings", 2);
		Race();
		var p = Open<GamePauseSwitch>(m => On(m.Ultra.onValueChanged, m, "SetQuality", 0));
		True(p.Medium.isOn);
		Click(p.Ultra);
		// The default 9 tells a missing key apart from the stored 0.
		Equal((PCQSettings.Ultra, 0), (PC_Setting, P.GetInt("PCSettings", 9)));
		Resume(p);
	}

	[Fact]
	public void TechPanel()
	{
		// The race is not pre-paused, so the (true, 0, 0) state checked below must come from
		// opening Tech.
		Race(false);
		var c = UI<CarManager>("Car").gameObject.AddComponent<RCC_CarControllerV3>(); c.TCS = true;
		var t = Open<Tech>(Wire);
		Equal(((true, 0f, 0f), false), (St(), RCC.Instance.CarControlUI.activeSelf));
		// Appending "0" multiplies each integer field by ten, which gives the tenfold steering
		// values expected below.
		foreach (var x in Of<InputField>(t)) Edit(x, x.text + "0");
		// Non-numeric input is expected to raise a FormatException out of the end-edit handler.
		Throws<FormatException>(() => Edit(t.MaxSteerAngle, "x"));
		// Each click flips a toggle: ABS and ESP end on, and TCS, which started on, ends off.
		foreach (var x in Of<Toggle>(t)) Click(x);
		Equal((400f, 150f, 1000f, true, false, true), (c.steerAngle, c.highspeedsteerAngle, c.highspeedsteerAngleAtspeed, c.ABS, c.TCS, c.ESP));
		t.gameObject.SetActive(false);
		Resumed();
	}

	[Fact]
	public void DronePanel()
	{
		Race(false); var d = UI<DroneCamera>("D");
		// Reflection order of the float fields decides which input field edits which value, and
		// the loop below assumes there are at least 15 of them.
		var v = typeof(DroneCamera).GetFields().Where(x => x.FieldType == typeof(float)).ToArray();
		for (int i = 0; i < 15; i++) v[i].SetValue(d, i + 1f);
		// A non-default timeScale shows that closing restores the earlier .25 rather than 1.
		Time.timeScale = .25f;
		var t = Open<Tech1>(Wire);
		var f = Of<InputField>(t);
		Equal((true, 0f, 0f), St());
		// Field i holds i+1, so for example 3 shows as "3", becomes "30" and must read back as 30.
		for (int i = 0; i < 15; i++) { Edit(f[i], f[i].text + "0"); Equal(10f * (i + 1), v[i].GetValue(d)); }
		t.gameObject.SetActive(false);
		Equal(((false, .25f, .5f), true), (St(), RCC.Instance.CarControlUI.activeSelf));
	}

	[Fact]
	public void EditorKeys()
	{
		Application.platform = RuntimePlatform.WindowsEditor;
		// In the editor the KeyControl is kept, and its RCC_UIController fields are read in field
		// order.
		var c = Of<RCC_UIController>(Open<KeyControl>());
		foreach (var k in new[] { KeyCode.A, KeyCode.W, KeyCode.Space }) Input.SetKey(k, true);
		Host.Frame();
		// Holding A, W and Space is expected to press the first, third and fifth controllers only.
		Equal(new[] { true, false, true, false, true }, c.Select(x => x.pressing));
		Application.platform = RuntimePlatform.Android;
		// On Android the panel is expected to remove itself within one frame.
		var o = Open<KeyControl>(); Host.Frame(); False(o);
	}
}
