/*
 * Scrolls a ScrollRect's content horizontally so a UI element selected with a gamepad comes into
 * view. When FocusOnEnable is set, the element subscribes to GamePadService events. It selects
 * itself one frame after being enabled or after a gamepad connects, and selects itself again in
 * Update whenever nothing is selected. It clears the selection on disconnect. The static current
 * field, shared by every instance, holds the last element scrolled to, so repeated
 * OnUpdateSelected calls for it do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollFocused : MonoBehaviour, IUpdateSelectedHandler
{
	public ScrollRect Scroll;

	public bool DeltaScreen;

	public bool FocusOnEnable;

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
		yield return null;
		if (!GamePadService.GamePadConnected)
		{
			yield break;
		}
		// Waits frame by frame until an EventSystem exists.
		while (!EventSystem.current)
		{
			yield return null;
		}
		EventSystem.current.SetSelectedGameObject(gameObject);
	}

	private void Update()
	{
		if (GamePadService.GamePadConnected && EventSystem.current != null && FocusOnEnable && !EventSystem.current.currentSelectedGameObject)
		{
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	public void OnUpdateSelected(BaseEventData eventData)
	{
		if (!Scroll || current == gameObject)
		{
			return;
		}
		current = gameObject;
		RectTransform item = (RectTransform)transform;
		RectTransform view = (RectTransform)Scroll.transform;
		float scaleFactor = GetComponentInParent<Canvas>().scaleFactor;
		float shift = item.position.x;
		// Adds half the item's width, converted by the canvas scale factor, to the item's world x.
		shift += item.rect.width / 2f * scaleFactor;
		Vector3 position = Scroll.content.position;
		// Content no wider than the view is left where it is.
		if (view.rect.width >= Scroll.content.rect.width)
		{
			return;
		}
		if (DeltaScreen)
		{
			shift -= position.x;
			shift /= view.rect.width * scaleFactor;
			// Snaps to whole view-widths: with offset 700, view 300 and scale 1, 700/300 is 2.33,
			// truncated to 2, so content x becomes -600.
			shift = (int)shift * (view.rect.width * scaleFactor);
			position.x = -shift;
		}
		else
		{
			shift -= (view.rect.width + item.rect.width) / 2f * scaleFactor;
			position.x -= shift;
		}
		// With content 1000 and view 300 at scale 1, x is kept between -700 and 0.
		position.x = Mathf.Clamp(position.x, -(Scroll.content.rect.width - view.rect.width) * scaleFactor, 0f);
		Scroll.content.position = position;
	}
}
