using UnityEngine;

namespace UI
{
    public partial struct UI_TextElement
    {
        /// <summary>
        /// These are struct fields holding references, so a copied struct still points at the same
        /// element and text objects.
        /// </summary>
        public UI_Element UIElement;
        public GUIText TextField;
    }

    public partial struct UI_TextureElement
    {
        public UI_Element UIElement;
        public GUITexture UITexture;
    }
}
