/*
 * ComponentExtensions gives any component a RectTransform shortcut and gives floats a linear
 * Remap. ETCArea uses the shortcut to place its own rect in one quarter of its parent canvas. The
 * area starts visible, since the constructor sets show to true, and Awake copies show onto its
 * Image's enabled flag. ApplyPreset sizes the rect to half the canvas width and height, anchors it
 * to the chosen corner and offsets it to fill that corner; Choose leaves the rect unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public static class ComponentExtensions
{
	public static RectTransform rectTransform(this Component cp)
	{
		// The as cast yields null when the transform is a plain Transform, so callers on non-UI
		// objects get null.
		return cp.transform as RectTransform;
	}

	public static float Remap(this float value, float from1, float to1, float from2, float to2) 
	{
		// Maps value linearly from [from1,to1] onto [from2,to2]: 5 taken from 0..10 onto 100..200
		// gives 0.5*100+100 = 150. Values outside the first range extrapolate, and from1 equal to
		// to1 divides by zero, which gives infinity or NaN for floats.
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
}

[System.Serializable]
public class ETCArea : MonoBehaviour
{
	public enum AreaPreset { Choose, TopLeft, TopRight, BottomLeft, BottomRight };

	public bool show;


	/// <summary>
	/// Serialized values are applied after construction, so this only sets the default for new
	/// instances.
	/// </summary>
	public ETCArea()
	{
		this.show = true;
	}



	public void Awake()
	{
		// Needs an Image on the same object, or this throws.
		this.GetComponent<Image>().enabled = this.show;
	}

	public void ApplyPreset(AreaPreset preset)
	{
		// The parent must have a RectTransform, since every preset sizes from its rect.
		RectTransform canvasRect = this.transform.parent.GetComponent<RectTransform>();

		switch (preset)
		{
		case AreaPreset.TopRight:
			//bounds are calculated from the canvas, the default anchor point is middle center
			this.rectTransform().anchoredPosition = new Vector2(canvasRect.rect.width / 4, canvasRect.rect.height / 4); 
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2);

			this.rectTransform().anchorMin = new Vector2(1,1);
			this.rectTransform().anchorMax = new Vector2(1,1);

			// When the anchors start as a single point and the pivot is centred, an 800×600 canvas
			// gives a 400×300 area placed at (-200,-150) from the top-right corner, covering the
			// top-right quadrant.
			this.rectTransform().anchoredPosition = new Vector2(-this.rectTransform().sizeDelta.x / 2, -this.rectTransform().sizeDelta.y / 2);
			break;
		// Same steps mirrored for the top-left corner: positive x offset, negative y offset.
		case AreaPreset.TopLeft:
			this.rectTransform().anchoredPosition = new Vector2(-canvasRect.rect.width / 4, canvasRect.rect.height / 4);
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2);

			this.rectTransform().anchorMin = new Vector2(0,1);
			this.rectTransform().anchorMax = new Vector2(0,1);

			this.rectTransform().anchoredPosition = new Vector2(this.rectTransform().sizeDelta.x / 2, -this.rectTransform().sizeDelta.y / 2);
			break;
		// Bottom-right corner: negative x offset, positive y offset.
		case AreaPreset.BottomRight:
			this.rectTransform().anchoredPosition = new Vector2(canvasRect.rect.width / 4, -canvasRect.rect.height / 4); 
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2);

			this.rectTransform().anchorMin = new Vector2(1,0);
			this.rectTransform().anchorMax = new Vector2(1,0);

			this.rectTransform().anchoredPosition = new Vector2(-this.rectTransform().sizeDelta.x / 2, this.rectTransform().sizeDelta.y / 2);
			break;
		// Bottom-left corner: both offsets positive.
		case AreaPreset.BottomLeft:
			this.rectTransform().anchoredPosition = new Vector2(-canvasRect.rect.width / 4, -canvasRect.rect.height / 4); 
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, canvasRect.rect.width / 2);
			this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, canvasRect.rect.height / 2);

			this.rectTransform().anchorMin = new Vector2(0,0);
			this.rectTransform().anchorMax = new Vector2(0,0);

			this.rectTransform().anchoredPosition = new Vector2(this.rectTransform().sizeDelta.x / 2, this.rectTransform().sizeDelta.y /2);
			break;
		}

		return;
	}
}
