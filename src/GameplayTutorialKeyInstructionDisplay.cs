/*
 * Instruction panel that fades its key displays, mouse displays and direct-child text fields along
 * with its own background; Show starts the fade in and initialises every key and mouse display.
 */
using UnityEngine;

public partial class GameplayTutorialKeyInstructionDisplay : GameplayTutorialInstructionDisplay
{
	public GameplayTutorialKeyInstructionDisplay()
	{
		fields = new System.Collections.Generic.List<UITextField>();

		keys = new GameplayTutorialKeyDisplay[0];
		buttons = new GameplayTutorialMouseDisplay[0];
	}

	private void Awake()
	{
		// Passing true also finds displays on inactive children.
		keys = GetComponentsInChildren<GameplayTutorialKeyDisplay>(true);
		buttons = GetComponentsInChildren<GameplayTutorialMouseDisplay>(true);

		// Only immediate children are checked for text fields, unlike the recursive searches
		// above.
		for (int f = 0; f < transform.childCount; ++f)
		{
			UITextField testField = transform.GetChild(f).GetComponent<UITextField>();
			if (testField != null)
				fields.Add(testField);
		}
	}

	public void Show()
	{
		FadeIn();

		foreach (var key in keys)
			key.Init();

		foreach (var button in buttons)
			button.Init();
	}

	protected override void SetAlpha(float alpha)
	{
		base.SetAlpha(alpha);

		foreach (var key in keys)
			key.SetAlpha(alpha);

		foreach (var mb in buttons)
			mb.SetAlpha(alpha);

		foreach (var field in fields)
			field.alpha = alpha;
	}
}
