/*
 * Resizes a RectTransform, or shows and hides its children, by comparing its width-to-height shape
 * against a target ratio, acting only when that shape has moved more than 0.1 since it was last
 * handled. OnEnable caches the rect and any HorizontalLayoutGroup, and Update picks the action
 * from Type. The CalcContentWidth mode runs a coroutine that sets this object's width to the total
 * width of its active children.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class RatioFitter : MonoBehaviour
{
	public enum FitType
	{
		ChangeWidth,
		ChangeHeight,
		HideIfLess,
		HideIfMore,
		CalcContentWidth
	}

	public FitType Type;

	public float ratio;

	public float MinWidth = -1f;

	private RectTransform rect;

	private HorizontalLayoutGroup Horizontal;

	private float CalcRatio;

	private void OnEnable()
	{
		rect = (RectTransform)transform;
		// A ratio of zero means unset, so the current shape is taken instead; a 200 by 100 rect
		// gives 2.
		if (ratio == 0f)
		{
			ratio = rect.rect.width / rect.rect.height;
		}
		Horizontal = GetComponent<HorizontalLayoutGroup>();
	}

	private void Update()
	{
		if (rect.rect.height == 0f || rect.rect.width == 0f)
		{
			return;
		}
		float shape = rect.rect.width / rect.rect.height;
		// CalcRatio starts at zero, so the first frame whose shape is above 0.1 does the work.
		if (Mathf.Abs(shape - CalcRatio) <= 0.1f)
		{
			return;
		}
		CalcRatio = shape;
		switch (Type)
		{
		case FitType.ChangeWidth:
		{
			// With height 100 and ratio 1.5 this gives 150, which is raised to MinWidth when
			// MinWidth is positive.
			float width = rect.rect.height * ratio;
			if (MinWidth > 0f)
			{
				width = Math.Max(MinWidth, width);
			}
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
			break;
		}
		case FitType.ChangeHeight:
			rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, rect.rect.width / ratio);
			break;
		// The children are hidden, not this object, so Update keeps running and shows them again.
		case FitType.HideIfLess:
			foreach (Transform item in transform) item.gameObject.SetActive(shape < ratio);
			break;
		case FitType.HideIfMore:
			foreach (Transform item in transform) item.gameObject.SetActive(shape > ratio);
			break;
		case FitType.CalcContentWidth:
			StartCoroutine(CalcContentWidth());
			break;
		}
	}

	private IEnumerator CalcContentWidth()
	{
		// Waits one frame before measuring the children.
		yield return null;
		float width = 0f;
		foreach (RectTransform item in transform)
		{
			if (item.gameObject.activeSelf)
			{
				// Spacing is added after every active child; the last gap is taken off below.
				width += item.rect.width * item.localScale.x;
				if (Horizontal)
				{
					width += Horizontal.spacing;
				}
			}
		}
		// For children 50 and 30 wide with spacing 10, the sum is 50+10+30+10-10 = 90; the layout
		// group's padding is not counted.
		if (Horizontal && width > 0f)
		{
			width -= Horizontal.spacing;
		}
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}
}
