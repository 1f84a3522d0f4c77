/*
 * Setting Text writes it, wraps it to Size.x and stores the resulting screen rect in TextSize. In
 * the editor, EditorUpdate does the same whenever the text differs from lastText.
 */
using UnityEngine;

[RequireComponent(typeof(GUIText))]
[ExecuteInEditMode]
[AddComponentMenu("Valvafen/UI/Components/UI_TextArea")]
public partial class UI_TextArea : UI_Element
{
	public string Text
	{
		get
		{
			return GetComponent<GUIText>().text;
		}
		set
		{
			GetComponent<GUIText>().text = value;
            GUITextUtilities.Wordwrap(GetComponent<GUIText>(), Size.x);
			TextSize = GetComponent<GUIText>().GetScreenRect();
		}
	}

	protected override void EditorUpdate()
	{
		base.EditorUpdate();

        if (GetComponent<GUIText>().text != lastText)
        {
            lastText = GetComponent<GUIText>().text;
            GUITextUtilities.Wordwrap(GetComponent<GUIText>(), Size.x);
            TextSize = GetComponent<GUIText>().GetScreenRect();
        }
	}
}
