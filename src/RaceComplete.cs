using UnityEngine;

namespace MelmeFen_CarShop
{
    /// <summary>
    /// A completion cap: shows CompleteObj when its challenge is complete.
    /// </summary>
    public class RaceComplete : MonoBehaviour
    {
        public int Challenge_ID;
        public GameObject CompleteObj;

        public void Check()
        {
            if (CompleteObj) CompleteObj.SetActive(MyPlayerPrefs.GetInt("Challenge_" + Challenge_ID + "_Complete_state", 0) == 1);
        }
    }
}
