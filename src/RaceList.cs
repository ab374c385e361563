/*
 * Holds an inspector list of race setups. It runs in edit mode, and Start is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MelmeFen_CarShop;

[ExecuteInEditMode]
public class RaceList : MonoBehaviour
{
    
    public List<RaceSetup> Race;

    void Start()
    {
    }


}
