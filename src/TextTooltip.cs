/*
 * Sets the tooltip text wrapped at 200, then scales the background to the text size plus 14 units
 * of padding above and below and 18 on each side.
 */
using UnityEngine;

public partial class TextTooltip : TooltipBase {
  public TextTooltip() {}

  public void UpdateData(TextTooltipData data) {
    Text.text = data.Text;
    Text.WrapText(200f);

    UpdateBackgroundSize();
  }

  void UpdateBackgroundSize() {
    float height = Text.height + (14f * 2);
    float width = Text.width + (18f * 2);

    Background.cachedTransform.localScale = new Vector3(width, height, Background.cachedTransform.localScale.z);
  }
}
