/*
 * On-screen key cap that shows the bound key and its label, tints the background while the key is
 * held, and with DisableOnPress keeps a disabled tint after the first press.
 */
using UnityEngine;

public partial class GameplayTutorialKeyDisplay : MonoBehaviour
{
	private void Awake()
	{
		startingColor = Background.color;

		enabled = false;
	}

	public void Init()
	{
		if (Key == KeyId.None)
		{
			Debug.LogWarning("GameplayTutorialKeyDisplay on '" + gameObject.GetFullPath() +
				"' Key is set to None! Fix this!");
			return;
		}

		enabled = true;

		KeyBind kb = InputManager.KeyBindsById[Key];
		// Falls back to the second binding when the first is KeyCode.None.
		string key = InputManager.GetPrettyKeyCodeName((kb.KeyCode1 != KeyCode.None ?
			kb.KeyCode1 : kb.KeyCode2));
		KeyField.text = key;

		// Make sure the text for the key will actually fit in the background.
		float padding = 20f;
		float keyWidth = KeyField.width;
		// With a 90-wide background and a 75-wide key text, 75 > 70, so the background widens to
		// 95.
		if (keyWidth > (Background.transform.localScale.x - padding))
		{
			Background.transform.SetLocalScale(keyWidth + padding);
		}

		LabelField.text = kb.KeyName;
	}

	private void Update()
	{
		Color backColor = (disabled ? BackgroundDisabledColor : startingColor);
		if (InputManager.GetButton(Key))
		{
			backColor = BackgroundPressedColor;

			// Without DisableOnPress, a press also clears an earlier disabled state.
			disabled = DisableOnPress;
		}

		Background.color = backColor;
	}

	public void SetAlpha(float alpha)
	{
		Background.alpha = alpha;
		KeyField.alpha = alpha;
		LabelField.alpha = alpha;
	}
}
