/*
 * Category entry that switches its selected look on and off. Selecting also hides the hover state,
 * and a call with an unchanged value does nothing.
 */
using Twitch;
using Twitch.DataContracts.Profile;
using IxroNix;
using UnityEngine;

public partial class WeaponTreeHighLevelCategory : MonoBehaviour
{
  private static readonly Color gray = ColorTG.FromHex(0x7D7D7D);

  public void Select(bool toSelect)
  {
    if (Selected != toSelect)
    {
      Selected = toSelect;

      NGUITools.SetActive(SelectedState, toSelect);

      if (toSelect)
      {
        NGUITools.SetActive(HoverState, false);
      }
    }
  }
}
