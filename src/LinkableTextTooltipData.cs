/*
 * Builds a new TextTooltipData from the configured LocString each time GetData is called.
 */
using Twitch;
using UnityEngine;

public class LinkableTextTooltipData : LinkableTooltipData
{
  public LocStrings LocString;

  public override ITooltipData GetData()
  {
    TextTooltipData result = null;
    result = new TextTooltipData(LocString);
    return result;
  }
}
