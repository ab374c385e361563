/*
 * When clicked, opens the URL set for the running platform, Android or iPhone, and then destroys
 * the optional CloseObj.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class OpenUrl : MonoBehaviour, IPointerClickHandler
{
	public string AndroidUrl;
	public string IPhoneUrl;
	public GameObject CloseObj;
	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Application.OpenURL (AndroidUrl);
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Application.OpenURL (IPhoneUrl);
		}
		// CloseObj is destroyed on every platform, even where no URL was opened.
		if (CloseObj) {
			GameObject.Destroy (CloseObj);
		}
	}
}
