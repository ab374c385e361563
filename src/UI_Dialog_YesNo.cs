using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Show spawns the "DialogYN" resource prefab and returns its component for the caller to fill. Yes
/// runs the OnYes listeners and then destroys the dialog, while No only destroys it.
/// </summary>
public class UI_Dialog_YesNo : MonoBehaviour {

    public UnityEvent OnYes;
    public Text Txt;
    static internal UI_Dialog_YesNo Show()
    {
        return Instantiate(Resources.Load<GameObject>("DialogYN")).GetComponent<UI_Dialog_YesNo>();
    }

    public void Yes()
    {
        OnYes.Invoke();
        Close();
    }

    public void No()
    {
        Close();
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
