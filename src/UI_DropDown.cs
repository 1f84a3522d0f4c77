/*
 * A drop-down selector whose option buttons are kept in optionButtons, with list position equal to
 * option index. Clicking Button opens the list. Clicking an option selects it and closes the list,
 * and a click outside the button-plus-list area also closes it. Open and Close start a timed ease
 * that Update drives through UpdateOption, sliding options between the button and their slots.
 * Options are deactivated when a close finishes. Open and Close also scroll SettingRowsPanel by 40
 * units per option button.
 */
using UnityEngine;

public partial class UI_DropDown : MonoBehaviour {

	/// <summary>
	/// The template counts as option 0, so BuildOptions reuses it before cloning, and every option
	/// starts hidden.
	/// </summary>
	private void Awake () {
		optionButtons.Add(OptionTemplate);
		
		UIEventListener.Get(OptionTemplate).onClick += onOptionClick;
		UIEventListener.Get(Button).onClick += Open;

		Hide();
	}
	

	/// <summary>
	/// An empty array keeps the previous Options. The index is clamped, so 7 with three options
	/// becomes 2.
	/// </summary>
	public void SetOptions (string[] options, int selectedIndex) {
		if (options.Length > 0) {
			Options = options;
		}
		SelectedIndex = Mathf.Clamp(selectedIndex, 0, Options.Length - 1);
		Button.SetText(Options[SelectedIndex], true);
		
		BuildOptions();
	}
	
	private void BuildOptions () {
		// Buttons are never destroyed, so extras left from a longer earlier list stay and are only
		// hidden; 5 buttons with 3 options keeps all 5.
		int nOptionButtons = Mathf.Max(optionButtons.Count, Options.Length);
		float optionSpacing = 20f;
		for (int i = 0; i < nOptionButtons; i++) {
			UIButton optionButton = null;
			
			if (i >= optionButtons.Count) {

				GameObject newOption = (GameObject)Instantiate(OptionTemplate.gameObject);
				newOption.AttachToParent(OptionsPanel.gameObject);
				newOption.transform.SetLocalPosition(y: i * optionSpacing);
				optionButton = newOption.GetComponent<UIButton>();
				optionButtons.Add(optionButton);

				UIEventListener.Get(optionButton).onClick += onOptionClick;
			} else {
				optionButton = optionButtons[i];
			}
			
			if (i < Options.Length) {
				optionButton.SetText(Options[i], true);
			}
			optionButton.gameObject.SetActive(false);
			
			optionButton.name = "Option " + i;
		}
	}
	
	private void onOptionClick (GameObject bt) {
		UIButton button = bt.GetComponent<UIButton>();
		int index = optionButtons.IndexOf(button);

		if (index != SelectedIndex) {
			SelectedIndex = optionButtons.IndexOf(button);
			Button.SetText(Options[SelectedIndex], true);
			
			if (OnChanged != null) OnChanged(this);
		}
		Close();
	}
	
	private void Open (GameObject obj = null) {
		if (isOpened) return;
		
		for (int i = 0; i < optionButtons.Count; i++) {
			UpdateOption(optionButtons[i], i, 0f);
		}
		
		isOpened = true;
		startedEasingAt = Time.time;

		GameObject.Find("SettingRowsPanel").GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, 40f * optionButtons.Count, 0));
	}
	
	private void Close () {
		isOpened = false;
		startedEasingAt = Time.time;

		GameObject.Find("SettingRowsPanel").GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0, -40f * optionButtons.Count, 0));
	}
	
	private void Hide() {
		for (int i = 0; i < optionButtons.Count; i++) {
			optionButtons[i].gameObject.SetActive(false);
		}
	}
	
	private void Update () {
		if (isOpened) {
			if (Input.GetMouseButtonDown(0)) {
				float maxOptionHeight = Options.Length * itemHeight;
				
				Rect screenRect = Button.GetComponent<BoxCollider>().GetScreenRect();
				screenRect.height += maxOptionHeight;
				Vector3 mousePos = Input.mousePosition;
				mousePos.y = Screen.height - mousePos.y;
				
				if ( !screenRect.Contains(mousePos) ) {
					Close();
				}
			}
		}
		
		if (startedEasingAt > -1f ) {
			// percent falls from 1 to 0 over easeDuration. When opening it is inverted, so options
			// move out from the button to their full offset. Halfway through gives 0.5 in either
			// direction.
			float percent = Mathf.Clamp01 ( (startedEasingAt + easeDuration - Time.time) / easeDuration );
			if (isOpened) {
				percent = 1f - percent;
			}
			
			for (int i = 0; i < optionButtons.Count; i++) {
				UpdateOption(optionButtons[i], i, percent);
			}
			
			if ( Time.time > startedEasingAt + easeDuration ) {
				startedEasingAt = -1f;
				if (!isOpened) {
					Hide();
				}
			}
		}
	}
	
	private void UpdateOption (UIButton option, int index, float percent) {
		float finalPosY = index * -itemHeight;
		option.transform.SetLocalPosition(y: percent * finalPosY);

		option.gameObject.SetActive(index < Options.Length);

		option.defaultColor = (index == SelectedIndex) ? Color.white : Color.gray;
	}
}
