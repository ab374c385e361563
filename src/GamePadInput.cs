/*
 * Captures the next controller input that changes and binds it to one action of the current
 * gamepad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GamePadInput
{
    public GamePad.Axes Key;
    public string Comment;

    /// <summary>
    /// Key0 to Key19 are recorded before the pause and Axis1 to Axis10 after it. An axis that isn't
    /// at rest is left out, so a drifting stick can't be chosen. Each frame, the first recorded
    /// input whose raw value differs from its snapshot is bound. An axis moving negative is stored
    /// with a "-" prefix. The mapping is then reapplied to the UI input module, and the routine
    /// waits one second before the next action is asked for.
    /// </summary>
    internal IEnumerator WaitAxis()
    {
        GamePadSetup.Instance.CommentTxt.text = "";
        Dictionary<string, float> AxisList = new Dictionary<string, float>();
        for (int i = 0; i < 20; i++)
        {
            string K = "Key" + i;
            AxisList.Add(K, Input.GetAxisRaw(K));
        }

        yield return new WaitForSecondsRealtime(0.25f);
        GamePadSetup.Instance.CommentTxt.text = GameEnvironment.LocalText(Comment);
        for (int i = 1; i <= 10; i++)
        {
            string K = "Axis" + i;
            if (Input.GetAxis(K) == 0)
                AxisList.Add(K, Input.GetAxisRaw(K));
        }

        while (true)
        {
            yield return null;
            foreach (string K in AxisList.Keys)
            {
                Debug.LogFormat("{0}={1}, lst={2}, axis={3}", Key, K, AxisList[K], Input.GetAxisRaw(K));
                if (AxisList[K] != Input.GetAxisRaw(K))
                {
                    if (K.Contains("Axis") && Input.GetAxisRaw(K) < 0)
                        GamePadService.CurrentGamePad.SetAxis(Key, "-" + K);
                    else
                        GamePadService.CurrentGamePad.SetAxis(Key, K);
                    GamePadService.CurrentGamePad.Save();
                    GamePadService.ChangeControl();
                    GamePadSetup.Instance.CommentTxt.text = "";
                    yield return new WaitForSecondsRealtime(1);
                    yield break;
                }
            }
        }
    }
}
