/*
 * On Start, decides whether to show the banner panel or destroy the whole object, using a launch
 * counter and challenge completion saved in player prefs. Before a fixed cutoff date it always
 * removes itself. The first instance that gets past that check is destroyed and clears the static
 * flag, which persists for the rest of the session. After that, raceid is walked in order, and
 * LastShowJDMR records the last index whose panel was shown.
 */
using UnityEngine;

public class JDMR_baner : MonoBehaviour
{
    static bool first = true;
    public int[] raceid;
    public GameObject Pnl;
 
    void Start()
    {
        if (System.DateTime.Now < new System.DateTime(2019, 7, 19))
        {
            Destroy(gameObject);
            return; 
        }
            
        if(first)
        {
            first = false;
            Destroy(gameObject); return;
        }

        // count is read before it is incremented, so the panel opens on the fourth counted Start,
        // when the stored value is 3.
        int count = PlayerPrefs.GetInt("JDM_MM",0);
        PlayerPrefs.SetInt("JDM_MM", count + 1);
       

        if (count == 3)
        {
             Pnl.SetActive(true);
            return;
        }

        if(!PlayerPrefs.HasKey("JDMBaner"))
        {
            PlayerPrefs.SetInt("JDMBaner", 1);
            // Each completed entry overwrites LastShowJDMR, so the highest completed index is
            // kept. For example, with entries 0 and 2 completed, 2 is stored and the panel opens.
            for(int i = 0; i < raceid.Length; i++)
            {
               

                if (MyPlayerPrefs.GetInt("Challenge_" + GameEnvironment.GetRaceByIdx(raceid[i]).Challenge_ID.ToString() + "_Complete_state", 0) == 1)
                {
                    MyPlayerPrefs.SetInt("LastShowJDMR", i);
                    Pnl.SetActive(true);
                }
               
            }
        }
        else
        {
            int LastIdx = MyPlayerPrefs.GetInt("LastShowJDMR", -1);

            // With no stored index, -1 makes index 0 the next one checked. Once the last index has
            // been shown, the banner is always removed.
            if (LastIdx + 1 >= raceid.Length)
            {
                Destroy(gameObject);
                return;
            }
                
            var race = GameEnvironment.GetRaceByIdx(raceid[LastIdx + 1]);
            // Advances at most one index per Start, and an incomplete challenge leaves the stored
            // index unchanged.
            if ( MyPlayerPrefs.GetInt("Challenge_" + race.Challenge_ID.ToString() + "_Complete_state", 0) == 1)
            {
                MyPlayerPrefs.SetInt("LastShowJDMR", LastIdx + 1); 
                Pnl.SetActive(true);
            }
            else
            {
                Destroy(gameObject);
                return;
            }
        }
    }

    public void close()
    {
        Destroy(gameObject);
    }
}
