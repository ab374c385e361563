/*
 * Shows the quality-only pause menu. Its toggles set the stored quality level, and its buttons
 * resume, restart or return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseSwitch : MonoBehaviour
{
    public Toggle Ultra;

    public Toggle Hi;

    public Toggle Medium;

    public Toggle Low;

    bool strt = true;
    // Shows the current setting; strt stays true until then, so the toggles' events apply nothing.
    void OnEnable()
    {
        Ultra.isOn = GameEnvironment.PC_Setting == PCQSettings.Ultra;
        Hi.isOn = GameEnvironment.PC_Setting == PCQSettings.Hi;
        Medium.isOn = GameEnvironment.PC_Setting == PCQSettings.Medium;
        Low.isOn = GameEnvironment.PC_Setting == PCQSettings.Low;
        strt = false;
    }

    public void ButtonResume()
    {
        GameGUI.Pause = false;
        RCC.Instance.CarControlUI.SetActive(true);
        Time.timeScale = 1;
        AudioListener.volume = GameEnvironment.SoundVolume / 2;

        GameGUI.Instance.Top.SetActive(true);
        GameGUI.Instance.ShootCamBtn.SetActive(true);

        Close();
    }

    public void ButtonToMainMenu()
    {
        GameGUI.Instance.ButtonToMainMenu();
        Close();
    }

    public void ButtonRestart()
    {
        GameGUI.Instance.ButtonRestart();
        Close();
    }

    /// <summary>
    /// Only the toggle that became checked continues, because unchecking its neighbour fires this
    /// too. A level equal to the current one is neither reapplied nor saved.
    /// </summary>
    public void SetQuality(int q)
    {
        if (strt)
            return;
        switch (q)
        {
            case 0: if (!Ultra.isOn) return; break;
            case 1: if (!Hi.isOn) return; break;
            case 2: if (!Medium.isOn) return; break;
            case 3: if (!Low.isOn) return; break;
        }

        if ((int)GameEnvironment.PC_Setting != q)
        {
            GameEnvironment.SetPCSetting((PCQSettings)q);
            MyPlayerPrefs.SetInt("PCSettings", q);
        }
    }


    /// <summary>
    /// Unlike the PC menu, this close leaves the mouse cursor as it is.
    /// </summary>
    private void Close()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
