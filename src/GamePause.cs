/*
 * Runs the in-game pause panel. OnEnable copies the current FPS and quality choices into pending
 * fields and sets the toggles, while Start applies the stored control scheme and connects the
 * sliders. Sliders write sensitivities straight into GameEnvironment, but the toggle handlers only
 * record pending values. Closing destroys the object, which fires OnDisable, and SaveSettings then
 * persists everything and applies any pending FPS or quality change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePause : MonoBehaviour {

	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy only while it still points to this panel, so a
	/// newer panel stays registered.
	/// </summary>
	public static GamePause Instance;
	
    /// <summary>
    /// Slider bounds, applied when the gyro or wheel scheme is chosen.
    /// </summary>
    public float MinGiroSens = 0.5f;
    public float MaxGiroSens = 1.5f;
    public float MinWheelSens = 0.5f;
    public float MaxWheelSens = 1.5f;

    public GameObject PausePanel;
    public GameObject PosSettingPref;
    public Slider SettingSlider;
    public Slider ParticleSlider;
    public Toggle FPS;
    public Toggle Quality;
    public Toggle FPSHi;
    public Toggle QualityHi;
    public GameObject RestartButton;

    public GameObject SteeringObj;
    public GameObject GamePadObj;

    public void OpenGamePadSetup() {
        if (!GamePadSetup.Instance){
            Instantiate(GamePadService.Instance.GamePadSetupPref);
        }
    }

    public void OnDestroy() {
        if (MouseCursor.Instance) {
            MouseCursor.Instance.isOn = false;
        }

        if (Instance == this) Instance = null;
    }

    public void OnEnable() {
        if (MouseCursor.Instance) {
            MouseCursor.Instance.isOn = true;
        }
        
        // Pending values start equal to the live settings, so SaveSettings changes nothing unless
        // a toggle handler overwrote them.
        SetQuality = GameEnvironment.QualityHi;
        SetFPS = GameEnvironment.FPSHi;

        // QualityChange and FPSChange return early while strt is true, so the isOn writes below
        // are not recorded as choices.
        strt = true;
		
        //FPS
        if (FPS && FPSHi) {
            FPS.isOn = !GameEnvironment.FPSHi;
            FPSHi.isOn = GameEnvironment.FPSHi;
        }

        //Quality
        if (!GameEnvironment.QualityHi) {
            Quality.isOn = true;
            QualityHi.isOn = false;
        }
			
        strt = false;
		
        Instance = this;
        transform.SetAsLastSibling();
    }

    public void Start() {
        transform.localPosition = Vector3.zero;

        // The stored scheme defaults to 1 (on-screen UI); 2 is accelerometer, 3 is wheel, and any
        // other value leaves controls as they are.
        switch (MyPlayerPrefs.GetInt("Control_Type", 1)) {
            case 1:
                SetTypeUI();
                break;
            case 2:
                SetTypeAccel();
                break;
            case 3:
                SetTypeWheel();
                break;
        }

        if (ParticleSlider) {
            ParticleSlider.value = GameEnvironment.ParticleSettings;
            ParticleSlider.onValueChanged.AddListener(ParticleSensSlider);
        }

        if (RaceEnvironment.isRace && RaceEnvironment.Setup.Race.OnLine) {
            RestartButton.SetActive(false);
        }

        if (GamePadService.GamePadConnected) {
            SteeringObj.SetActive(false);
            GamePadObj.SetActive(true);
        }
    }

    public void SetTypeAccel() {
        GameManager.Instance.Controls_Accelerometer();
        
        // Clearing listeners first stops a previous scheme's handler from writing the other
        // sensitivity. The range is set before the value, so a stored 1.8 is clamped to 1.5. The
        // listener is added last, so loading the value writes nothing back.
        SettingSlider.onValueChanged.RemoveAllListeners();
        SettingSlider.gameObject.SetActive(true);
        SettingSlider.minValue = MinGiroSens;
        SettingSlider.maxValue = MaxGiroSens;
        SettingSlider.value = GameEnvironment.GyroSens;
        SettingSlider.onValueChanged.AddListener(GyroSensSlider);

        UIPositionSetting.SettingPos();
    }

    public void SetTypeUI() {
        GameManager.Instance.Controls_UI();
        // Unlike the other schemes, this one tolerates a missing slider.
        if (SettingSlider) {
            SettingSlider.gameObject.SetActive(false);
            SettingSlider.onValueChanged.RemoveAllListeners();
        }

        UIPositionSetting.SettingPos();
    }

    public void SetTypeWheel() {
        GameManager.Instance.Controls_Wheel();
        
        SettingSlider.onValueChanged.RemoveAllListeners();
        SettingSlider.gameObject.SetActive(true);
        SettingSlider.minValue = MinWheelSens;
        SettingSlider.maxValue = MaxWheelSens;
        SettingSlider.value = GameEnvironment.WheelSens;
        SettingSlider.onValueChanged.AddListener(WheelSensSlider);

        UIPositionSetting.SettingPos();
    }

    void WheelSensSlider(float val) {
        GameEnvironment.WheelSens = val;
    }

    void GyroSensSlider(float val) {
        GameEnvironment.GyroSens = val;
    }

    void ParticleSensSlider(float val) {
        GameEnvironment.ParticleSettings = val;
    }

    public void ButtonResume() {
        GameGUI.Pause = false;
        
        RCC.Instance.CarControlUI.SetActive(true);
        Time.timeScale = 1;
        // Listener volume is half the saved sound volume, e.g. 0.8 gives 0.4.
        AudioListener.volume = GameEnvironment.SoundVolume/2;
        GameGUI.Instance.Top.SetActive(true);
        GameGUI.Instance.ShootCamBtn.SetActive(true);
        
        Close();
    }

    public void ButtonToMainMenu() {
        GameGUI.Instance.ButtonToMainMenu();
        Close();
    }

    public void ButtonRestart() {
        GameGUI.Instance.ButtonRestart();
        Close();
    }

    public void ButtonPositionSetting() {
        Instantiate(PosSettingPref);
        // Only the panel is hidden; this component stays alive, so no settings are saved yet.
        PausePanel.SetActive(false);
    }

    private bool SetQuality;

    public void QualityChange(bool check) {
        if(strt)return;
        Debug.LogFormat("Quality {0}", check);
        SetQuality = check;
    }

    private bool SetFPS;
    public void FPSChange(bool check) {
        if(strt)return;
        Debug.LogFormat("FPS {0}", check);
        SetFPS = check;
    }

    void Close() {
        // Destroy leads to OnDisable, so every close path saves settings.
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    private bool strt;
    void OnDisable() {
        SaveSettings();
    }


    void SaveSettings() {
        MyPlayerPrefs.SetFloat("GyroSens", GameEnvironment.GyroSens);
        MyPlayerPrefs.SetFloat("WheelSens", GameEnvironment.WheelSens);
        MyPlayerPrefs.SetFloat("ParticleSetting", GameEnvironment.ParticleSettings);

        // The frame rate is touched only when the FPS choice changed: 60 or 30 on mobile, -1
        // (platform default) elsewhere.
        if (GameEnvironment.FPSHi != SetFPS) {
            GameEnvironment.FPSHi = SetFPS;

            if (Application.isMobilePlatform) {
                Application.targetFrameRate =  GameEnvironment.FPSHi ? 60 : 30;
            }
            else {
                Application.targetFrameRate = -1;
            }
        }

        if (GameEnvironment.QualityHi != SetQuality) {
            GameEnvironment.QualityHi = SetQuality;
            GameEnvironment.SetQuality();
        }

        GameEnvironment.SaveVolume();

        // The gyro sensitivity is pushed into RCC_Settings on every save, changed or not.
        RCC_Settings.Instance.gyroSensitivity = GameEnvironment.GyroSens;

        if (GameGUI.Instance) {
            GameGUI.Instance.SetQuality();
        }
    }
}
