/*
 * Pairs a UI_CheckBox child with a title label and a text field. It stores texts for the checked
 * and unchecked states, which are passed to UpdateText. Awake finds the Text, Title and CheckBox
 * children, so the prefab must contain them.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Components/CheckBox/UI_TextCheckBox")]
public partial class UI_TextCheckBox : MonoBehaviour
{
    public UI_Element UIElement { get; private set; }
    public UI_CheckBox CheckBox { get; private set; }

    private void Awake()
    {
        UIElement = GetComponent<UI_Element>();

        textField = transform.Find("Text").GetComponent<GUIText>();
        titleField = transform.Find("Title").GetComponent<GUIText>();
        
        CheckBox = transform.Find("CheckBox").GetComponent<UI_CheckBox>();
    }

    private void Start()
    {
        UpdateText();
    }

    public void SetLabel(string label)
    {
        titleField.text = label;
    }

    public void SetCheckBoxText(string textWhenChecked, string textWhenUnchecked)
    {
        // Both texts are stored before UpdateText runs, so the refresh sees the new pair together.
        CheckText = textWhenChecked;
        UncheckedText = textWhenUnchecked;

        UpdateText();
    }

    private void HandleCheckBoxChanged(UI_CheckBox checkbox, bool isChecked)
    {
        UpdateText();
    }

    private void UpdateText()
    {
        if (CheckBox == null)
            return;
    }
}
