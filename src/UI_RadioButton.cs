/*
 * A radio button image that shows SelectedTexture or UnselectedTexture on its own GUITexture.
 * Setting IsSelected swaps the texture at once.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Components/CheckBox/UI_RadioButton")]
[RequireComponent(typeof(GUITexture))]
public partial class UI_RadioButton : MonoBehaviour
{
    public UI_Element UIElement { get; private set; }

    private void Awake()
    {
        UIElement = GetComponent<UI_Element>();
        radioGuiTexture = GetComponent<GUITexture>();
    }

    public bool IsSelected
    {
        get { return isSelected; }
        set
        {
            isSelected = value;
            var tex = isSelected ? SelectedTexture : UnselectedTexture;
            radioGuiTexture.texture = tex;
        }
    }
}
