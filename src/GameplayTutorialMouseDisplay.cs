/*
 * Mouse-action cap for fire, aim or weapon switching that shows a localized label and tints its
 * background while that action is in use.
 */
using Twitch;
using UnityEngine;

public partial class GameplayTutorialMouseDisplay : MonoBehaviour
{
	private void Awake()
	{
		startingColor = Background.color;

		enabled = false;
	}

	public void Init()
	{
		enabled = true;

		// Any other type leaves the label as it is.
		switch (Type)
		{
			case MouseButtonType.Fire:
				LabelField.text = LocDataManager.GetString(LocStrings.ACTION_FIRE);
				break;

			case MouseButtonType.Aim:
				LabelField.text = LocDataManager.GetString(LocStrings.ACTION_AIM);
				break;

			case MouseButtonType.SwitchWeapons:
				LabelField.text = LocDataManager.GetString(LocStrings.ACTION_WEAPONS);
				break;
		}
	}

	private void Update()
	{
		// Determine correct button press.
		Color backColor = (disabled ? BackgroundDisabledColor : startingColor);

		bool pressed = false;
		switch (Type)
		{
			case MouseButtonType.Fire:
				if (InputManager.GetButton(KeyId.Fire))
					pressed = true;
				break;

			case MouseButtonType.Aim:
				if (InputManager.GetButton(KeyId.Aim))
					pressed = true;
				break;

			case MouseButtonType.SwitchWeapons:
				// Scrolling has no held state, so any wheel movement tints the cap as pressed for
				// that frame and leaves it disabled from then on.
				if (InputManager.ScrollWheelDelta != 0f)
				{
					disabled = true;
					pressed = true;
				}
				break;
		}

		if (pressed)
			backColor = BackgroundPressedColor;

		Background.color = backColor;
	}

	public void SetAlpha(float alpha)
	{
		Background.alpha = alpha;
		LabelField.alpha = alpha;
	}
}
