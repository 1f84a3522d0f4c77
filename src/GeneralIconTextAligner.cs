/*
 * Each LateUpdate puts the icons on the text's row: the text moves right by iconOffset, and every
 * icon moves left by the text's half-width plus half that offset.
 */
using UnityEngine;

public partial class GeneralIconTextAligner : MonoBehaviour
{
  private void LateUpdate()
  {
    var textTransform = text.GetComponent<Transform>();
    // extents is half the bounds size, so this is a half-width in the text's local scale.
    var textWidth = textTransform.InverseTransformVector(text.bounds.extents).x;
    textTransform.localPosition = Vector3.up * textTransform.localPosition.y + Vector3.right * iconOffset;
    for (var i = 0; i < icons.Length; i++) icons[i].localPosition = Vector3.up * textTransform.localPosition.y + Vector3.left * (textWidth + iconOffset * .5f);
  }
}
