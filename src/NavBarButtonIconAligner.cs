using TMPro;
using UnityEngine;

public partial class NavBarButtonIconAligner : MonoBehaviour
{
    void LateUpdate()
    {
        // The background x scale is used as the button width in local units.
        var aspect = bgTransform.localScale.x;

        var textRT = text.GetComponent<RectTransform>();
        var textExtentsX = textRT.InverseTransformVector(text.bounds.extents).x;

        //trim tmp auto margin off since we're changing the size
        var tmp = text.GetComponent<TextMeshPro>();
        // Half of TMP's left margin is taken off the measured extent because the margin is reset
        // below.
        textExtentsX -= tmp.margin.x / 2f;

        //always expand the field to the side of the button
        var size = textRT.sizeDelta;
        size.x = aspect - 16;
        textRT.sizeDelta = size;
        //set the margin so the text is up against the side, making room for the icons
        var margins = tmp.margin;
        // The left margin leaves room for icons: twice iconOffset plus 8 units.
        margins.x = iconOffset * 2 + 8;
        margins.z = 8;
        tmp.margin = margins;

        //keep the vertical center from the layout
        textRT.localPosition = Vector3.up * textRT.localPosition.y + Vector3.right * 4;

        for (int i = 0; i < icons.Length; i++)
        {//if you change the origin of the icon trans we need to compensate
            // Icons sit left of the text's measured half width, offset by iconOffset plus 8.
            icons[i].localPosition = Vector3.up * textRT.localPosition.y + Vector3.left * (textExtentsX + iconOffset + 8);
        }
    }
}
