/*
 * Sizes and anchors a UI area to one quarter of its parent. ApplyPreset makes the area half the
 * parent's width and height and pins it to the chosen corner, and Awake shows or hides its Image
 * from the show flag. The extensions give any Component a RectTransform cast and remap a float
 * between ranges.
 */
using UnityEngine;
using System;

public static class ComponentExtensions
{
    /// <summary>
    /// Returns null when the transform is a plain Transform, since the as cast does not throw.
    /// </summary>
    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }

    /// <summary>
    /// Linear map from [from1,to1] to [from2,to2]: 5 in 0..10 mapped to 0..100 gives 5/10*100+0 =
    /// 50. Inputs outside the first range extrapolate, and from1 equal to to1 divides by zero,
    /// giving infinity or NaN.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}

[Serializable]
public class ETCArea : MonoBehaviour
{
    public bool show = true;

    //Define areas.
    public enum AreaPreset { Choose, TopLeft, TopRight, BottomLeft, BottomRight};

    public void Awake()
    {
        // Needs an Image on the same GameObject, and the flag is applied only this once.
        GetComponent<UnityEngine.UI.Image>().enabled = show;
    }

    public void ApplyPreset(AreaPreset preset) {

        var parentRect = transform.parent.GetComponent<RectTransform>();

        switch (preset)
        {
            case AreaPreset.TopRight:
                this.rectTransform().anchoredPosition = new Vector2(parentRect.rect.width / 4, parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(1, 1);
                this.rectTransform().anchorMax = new Vector2(1, 1);
                // Anchors change after sizing, so with point anchors sizeDelta equals the size
                // just set. For an 800x600 parent the area becomes 400x300, and this offset of
                // (-200,-150) places it at the top-right corner.
                this.rectTransform().anchoredPosition = new Vector2(-this.rectTransform().sizeDelta.x / 2, -this.rectTransform().sizeDelta.y / 2);
                break;
            // The other corners repeat these steps mirrored, with the sign of each final offset
            // pointing inward, so left corners use +x and bottom corners use +y.
            case AreaPreset.TopLeft:
                this.rectTransform().anchoredPosition = new Vector2(-parentRect.rect.width / 4, parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(0, 1);
                this.rectTransform().anchorMax = new Vector2(0, 1);
                this.rectTransform().anchoredPosition = new Vector2(this.rectTransform().sizeDelta.x / 2, -this.rectTransform().sizeDelta.y / 2);
                break;
            case AreaPreset.BottomRight:
                this.rectTransform().anchoredPosition = new Vector2(parentRect.rect.width / 4, -parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(1, 0);
                this.rectTransform().anchorMax = new Vector2(1, 0);
                this.rectTransform().anchoredPosition = new Vector2(-this.rectTransform().sizeDelta.x / 2, this.rectTransform().sizeDelta.y / 2);
                break;
            case AreaPreset.BottomLeft:
                this.rectTransform().anchoredPosition = new Vector2(-parentRect.rect.width / 4, -parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(0, 0);
                this.rectTransform().anchorMax = new Vector2(0, 0);
                this.rectTransform().anchoredPosition = new Vector2(this.rectTransform().sizeDelta.x / 2, this.rectTransform().sizeDelta.y / 2);
                break;

            // Choose, or any unlisted value, leaves the rect untouched.
            default:
                break;
        }
    }
}
