/// <summary>
/// An unset field of this type reads as Button, the zero value.
/// </summary>
public enum SettingsPanelRowType
{
	Button,
	Checkbox,
	DropDown,
	KeyBind,
	Slider,
	SubTitle,
	TextInput,
	Title,
}
