/*
 * Runs the remapping screen. It steps through List in order and waits for one input per entry,
 * then destroys itself. The active EventSystem is disabled for the whole setup so presses don't
 * also move UI focus, and it is enabled again on destroy. Instance gives GamePadInput access to
 * CommentTxt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GamePadSetup : MonoBehaviour
{
    internal static GamePadSetup Instance;

    public Text DeviceTxt;
    public Text CommentTxt;

    public GamePadInput[] List;

    EventSystem curES;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        DeviceTxt.text = GameEnvironment.LocalText("GamePad.Title").ToUpper();
        CommentTxt.text = "";
        StartCoroutine(setup());
        PointFocus.Hide();
        curES = EventSystem.current;
        curES.enabled = false;
    }

    IEnumerator setup()
    {
        yield return new WaitForSecondsRealtime(1);
        foreach (GamePadInput k in List)
        {
            yield return k.WaitAxis();
        }
        Exit();
    }

    void OnDestroy()
    {
        Instance = null;
        PointFocus.Show();
        curES.enabled = true;
    }

    public void Exit()
    {
        Destroy(gameObject);
    }
}
