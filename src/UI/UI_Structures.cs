/*
 * Builds the text and texture element structs by fetching a UI_Element and the matching legacy GUI
 * component from one transform; a missing component leaves that field null.
 */
using UnityEngine;

namespace UI
{
    public partial struct UI_TextElement
    {
        public static UI_TextElement FromTransform(Transform transform)
        {
            return new UI_TextElement() { UIElement = transform.GetComponent<UI_Element>(), TextField = transform.GetComponent<GUIText>() };
        }
    }

    public partial struct UI_TextureElement
    {
        public static UI_TextureElement FromTransform(Transform transform)
        {
            return new UI_TextureElement() { UIElement = transform.GetComponent<UI_Element>(), UITexture = transform.GetComponent<UnityEngine.GUITexture>() };
        }
    }
}
