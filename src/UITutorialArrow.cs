/*
 * Positions a tutorial arrow and its text bubble beside a target. SetText fits the text into a
 * fixed box and resizes the background around it. SetPosition picks the anchor side, the text
 * offset, the arrow size and the rotation for a direction, then replays the position tween.
 */
using UnityEngine;

public partial class UITutorialArrow : MonoBehaviour
{
	/// <summary>
	/// Text already set on the label at startup is run through the same fitting as SetText, unless
	/// the label is empty.
	/// </summary>
	private void Start()
	{
		// only call SetText if we have any text
		if (TextField.text != string.Empty)
			SetText(TextField.text);
	}
	
	public void SetText(string text)
	{
		TextField.text = text;
		// Fixed fitting box: 300 wide, 40 high.
		float WIDTH = 300;
		int HEIGHT = 40;
		TextField.WrapAndShrinkFontToFit(WIDTH, HEIGHT, -1, 8);
		UpdateBackgroundSize();
	}

	public void EnableText(bool toShow)
	{
		NGUITools.SetEnabled(TextBackground, toShow);
		NGUITools.SetEnabled(TextBackgroundBorder, toShow);
		NGUITools.SetEnabled(TextField, toShow);
	}
	
	public void SetPosition(UITutorialArrowDirection dir, bool showArrow)
	{
		float degrees = 0;
		// The text sits 110 units from the anchor when the large arrow shows and 40 when only the
		// small one does.
		float distance = showArrow ? 110f : 40f;
		bool noArrowOrText = false;

		switch (dir)
		{
		// The anchor side is opposite the pointing direction, and the text is pushed the same way.
		// For LEFT with the large arrow, the text moves +110 on x.
		case UITutorialArrowDirection.LEFT:
			degrees = 180;
			Anchor.side = UIAnchor.Side.Right;
			Anchor.relativeOffsetPixelAdjust.x = 0;
			Anchor.relativeOffsetPixelAdjust.y = 0;
			TextAnchor.relativeOffsetPixelAdjust.x = distance;
			TextAnchor.relativeOffsetPixelAdjust.y = 0;
			TextBackground.pivot = UIWidget.Pivot.Left;
			break;
		case UITutorialArrowDirection.DOWN:
			degrees = -90;
			Anchor.side = UIAnchor.Side.Top;
			Anchor.relativeOffsetPixelAdjust.x = 0;
			Anchor.relativeOffsetPixelAdjust.y = 0;
			TextAnchor.relativeOffsetPixelAdjust.x = 0;
			TextAnchor.relativeOffsetPixelAdjust.y = distance;
			TextBackground.pivot = UIWidget.Pivot.Center;
			break;
		case UITutorialArrowDirection.RIGHT:
			degrees = 0;
			Anchor.side = UIAnchor.Side.Left;
			Anchor.relativeOffsetPixelAdjust.x = 0;
			Anchor.relativeOffsetPixelAdjust.y = 0;
			TextAnchor.relativeOffsetPixelAdjust.x = -distance;
			TextAnchor.relativeOffsetPixelAdjust.y = 0;
			TextBackground.pivot = UIWidget.Pivot.Right;
			break;
		case UITutorialArrowDirection.UP:
			degrees = 90;
			Anchor.side = UIAnchor.Side.Bottom;
			Anchor.relativeOffsetPixelAdjust.x = 0;
			Anchor.relativeOffsetPixelAdjust.y = 0;
			TextAnchor.relativeOffsetPixelAdjust.x = 0;
			TextAnchor.relativeOffsetPixelAdjust.y = -distance;
			TextBackground.pivot = UIWidget.Pivot.Center;
			break;
		// No anchors are touched here and degrees stays 0; only both arrows get hidden below.
		case UITutorialArrowDirection.NO_ARROW_OR_TEXT:
			noArrowOrText = true;
			break;
		default:
			break;
		}

		// Play the tween to reflect the new position.
		TweenPosition.Play(true);
		NGUITools.SetEnabled(Arrow, showArrow && !noArrowOrText);
		NGUITools.SetEnabled(SmallArrow, !showArrow && !noArrowOrText);

		// Rotate the arrow and text.
		ArrowRotation.localRotation = Quaternion.Euler(0.0f, 0.0f, degrees);
	}
	
	private void UpdateBackgroundSize()
	{
		// The background scale is the text size plus 30 horizontal and 28 vertical padding; a
		// 200x40 text gives 230x68.
		float HEIGHT = TextField.height + 28;
		float WIDTH = TextField.width + 30;
		TextBackground.cachedTransform.localScale = new Vector3(WIDTH, HEIGHT, TextBackground.cachedTransform.localScale.z);
	}
}
