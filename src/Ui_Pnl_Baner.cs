/*
 * Banner panel: Yes opens URL if it is not empty, invokes OnYes and closes; No plays the hide
 * animation, waits one second, then destroys the panel object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class UI_Pnl_Baner : MonoBehaviour {

	public Animator Anim;
	public string URL;
	public UnityEvent OnYes;

	public Image Img;
	public Sprite Rus;

	public RuntimePlatform[] EnablePlatform;

	/// <summary>
	/// Uses the Russian sprite only when both references are set; otherwise the image keeps its
	/// default.
	/// </summary>
	public void OnEnable() {
		if (Rus != null && Img != null) {
			if (Application.systemLanguage == SystemLanguage.Russian) {
				Img.sprite = Rus;
			}
		}
	}


	public void Yes(){
		if (URL != "") {
			Application.OpenURL (URL);
		}
		OnYes.Invoke ();
		No ();
	}
	public void No(){
		StartCoroutine (Close ());
	}

	IEnumerator Close(){
		if (Anim != null) {
			Anim.SetBool ("show", false);
			yield return new WaitForSeconds (1f);
			
		}
		Destroy (gameObject);
	
	}
}
