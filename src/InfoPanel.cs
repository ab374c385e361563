/*
 * Loads a panel prefab from Resources, puts the given message in its text, and removes the panel
 * when it is clicked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class InfoPanel : MonoBehaviour, IPointerClickHandler
{
    public Text Txt;

    public static void NewPanel(string info)
    {
        Instantiate((GameObject)Resources.Load("PanelInfo")).GetComponent<InfoPanel>().Txt.text = info;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Destroy(gameObject);
    }
}
