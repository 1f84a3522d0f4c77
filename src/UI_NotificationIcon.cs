/*
 * Shows a count on an icon. Awake finds the Number and Background children and sets 0. SetValue
 * sizes the background to the text width plus padding and centres it, so a width of 40 gives an x
 * of -20.
 */
using UnityEngine;

public partial class UI_NotificationIcon : MonoBehaviour
{
	void Awake()
	{
		this.UIElement = GetComponent<UI_Element>();
		this.numberText = this.transform.Find("Number").GetComponent<GUIText>();
		this.background = this.transform.Find("Background").GetComponent<GUITexture>();
		SetValue(0);
	}
	
	public void SetValue(int amount)
	{
        numberText.text = amount.ToString();

        Rect screenRect = numberText.GetScreenRect();
        Rect pixelInset = background.pixelInset;
        pixelInset.width = screenRect.width + horizPadding;
        pixelInset.x = -0.5f * pixelInset.width;
        background.pixelInset = pixelInset;
    }
}
