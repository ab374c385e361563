using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollFocused : MonoBehaviour, IUpdateSelectedHandler, IEventSystemHandler
{
	public ScrollRect Scroll;

	public bool DeltaScreen;

	public bool FocusOnEnable;

	/// <summary>
	/// Shared by every instance, so the list scrolls only when focus moves to a different item.
	/// </summary>
	private static GameObject current;

	private void OnEnable()
	{
		if (FocusOnEnable)
		{
			GamePadService.OnGamePadConnect += onConnect;
			GamePadService.OnGamePadDisconnect += onDisConnect;
			StartCoroutine(Select());
		}
	}

	private void OnDisable()
	{
		GamePadService.OnGamePadConnect -= onConnect;
		GamePadService.OnGamePadDisconnect -= onDisConnect;
	}

	private void onConnect()
	{
		StartCoroutine(Select());
	}

	private void onDisConnect()
	{
		EventSystem.current.SetSelectedGameObject(null);
	}

	private IEnumerator Select()
	{
		// Waits a frame so the gamepad state and the event system are ready before selecting.
		yield return null;
		if (!GamePadService.GamePadConnected)
		{
			yield break;
		}
		while (!EventSystem.current)
		{
			yield return null;
		}
		EventSystem.current.SetSelectedGameObject(base.gameObject);
	}

	private void Update()
	{
		if (GamePadService.GamePadConnected && !(EventSystem.current == null) && FocusOnEnable && !EventSystem.current.currentSelectedGameObject)
		{
			EventSystem.current.SetSelectedGameObject(base.gameObject);
		}
	}

	public void OnUpdateSelected(BaseEventData eventData)
	{
		if (!Scroll || current == base.gameObject)
		{
			return;
		}
		current = base.gameObject;
		RectTransform obj = (RectTransform)base.transform;
		RectTransform rectTransform = (RectTransform)Scroll.transform;
		float scaleFactor = GetComponentInParent<Canvas>().scaleFactor;
		float num = obj.position.x;
		num += obj.rect.width / 2f * scaleFactor;
		Vector3 position = Scroll.content.position;
		// When the content fits inside the view there is nothing to scroll.
		if (!(rectTransform.rect.width < Scroll.content.rect.width))
		{
			return;
		}
		if (DeltaScreen)
		{
			num -= position.x;
			num /= rectTransform.rect.width * scaleFactor;
			// Truncating gives the page index, so the content jumps a whole view width at a time.
			num = (int)num * (rectTransform.rect.width * scaleFactor);
			position.x = 0f - num;
		}
		else
		{
			num -= (rectTransform.rect.width + obj.rect.width) / 2f * scaleFactor;
			position.x += 0f - num;
		}
		// Keeps the content between its left edge and the point where its right edge meets the
		// view.
		position.x = Mathf.Clamp(position.x, (0f - (Scroll.content.rect.width - rectTransform.rect.width)) * scaleFactor, 0f);
		Scroll.content.position = position;
	}
}
