using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "new item" pop-up (Resources prefab "NewItemShow").
/// </summary>
public class NewItemShow : MonoBehaviour
{
    public Text Title;
    public Image Pic;

    public static void ShowCar(string title, Sprite sprite)
    {
        NewItemShow n = Instantiate(Resources.Load<GameObject>("NewItemShow")).GetComponent<NewItemShow>();
        if (n.Title) n.Title.text = title;
        if (n.Pic) n.Pic.sprite = sprite;
    }
}
