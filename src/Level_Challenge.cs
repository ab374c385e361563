/*
 * Holds a challenge's inspector-set data: track and challenge IDs, prize money for each of the
 * gold, silver and bronze tiers, score and time thresholds, and final results. Its Start, Update
 * and Victory methods are empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class Level_Challenge : MonoBehaviour
{
    public int Track_ID;
    public int Challenge_ID;
    public int Prize_Money_Gold;
    public int Prize_Money_Silver;
    public int Prize_Money_Bronze;
    public int Score_Gold;
    public int Score_Silver;
    public int Score_Bronze;
    public int Final_Score;
    public int Final_Time;
    public int Time_Limit;
    public int Time_Limit_Gold;
    public int Time_Limit_Silver;
    public int Time_Limit_Bronze;


    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void Victory()
    {

    }
}
