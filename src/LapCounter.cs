/*
 * Counts laps as a car passes through this trigger and ends the race once the count exceeds
 * MaxLap. Only one instance is kept in the static Instance field, and a newer one destroys the
 * older object on Start. Init waits for GameGUI, takes the lap total from RaceEnvironment during
 * races, and removes itself when MaxLap is zero or less.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LapCounter : MonoBehaviour
{
    public static LapCounter Instance;
    public Text LapCounerText;
    public int MaxLap;
    internal int lap = 0;


    internal int CurrentLap
    {
        // Before the first crossing, lap is 0 but the display reads 1, for example 1/3.
        get { return Mathf.Max(lap, 1); }
    }

    void OnDisable()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void Start()
    {
        if (Instance) DestroyImmediate(Instance.gameObject);
        Instance = this;

        StartCoroutine(Init());
        
    }

    IEnumerator Init()
    {
        while (!GameGUI.Instance) yield return null;
        if (RaceEnvironment.isRace)
        {
            MaxLap = RaceEnvironment.Laps;
        }

        if (MaxLap > 0)
        {
            LapCounerText = GameGUI.Instance.Laps;
            GameGUI.Instance.Laps.transform.parent.gameObject.SetActive(true);
            LapCounerText.text = CurrentLap + "/" + MaxLap;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (!enabled)
        {
            Destroy(this);
            return;
        }

        // Only colliders on layer 8 affect the count.
        if (other.gameObject.layer != 8)
            return;

        Vector3 v3 = other.transform.root.gameObject.GetComponent<Rigidbody>().velocity;
        
        // The left side is always +1, so this tests whether the root rigidbody's local z velocity
        // is non-negative. Passing backward through the trigger subtracts a lap.
        if (Mathf.Sign(transform.InverseTransformDirection(transform.forward).z) == Mathf.Sign(transform.InverseTransformDirection(v3).z))
        {
            lap++;
        }
        else
        {
            lap--;
        }

        lap = Mathf.Max(0, lap);

        LapCounerText.text = CurrentLap + "/" + MaxLap;

        // With MaxLap 3, Finish is called when lap reaches 4.
        if (lap > MaxLap)
        {
            GameGUI.Instance.Finish();
        }
    }
}
