/*
 * Fills the weapon node tooltip from the weapon definition and the player's profile: the name, the
 * wrapped description, one line per bonus, the costs, and an icon loaded asynchronously through
 * OnLoad. It then lays out the tooltip vertically by hand, placing the lower area below the mid
 * area's measured height and sizing the border to the total. Nothing is updated when the weapon or
 * the node ID isn't found.
 */
using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class WeaponLevelTooltip : TooltipBase {

  public WeaponLevelTooltip() {
  }

  public void UpdateData(WeaponLevelTooltipData data) {
    NGUITools.SetActive(SpecBadValues.gameObject, false);
    var def = GlobalGameData.Data.GetWeaponByID(data.WeaponId);
    Twitch.DataContracts.Profile.Weapon pw = null;
    ProfileManager.Profile.Weapons.ByID.TryGetValue(data.WeaponId, out pw);

    if(def != null) {
      WeaponNodeDefinition node = null;
      if(def.Nodes.TryGetValue(data.NodeId, out node)) {
        WebTextureManager.GetWebTexture(node.IconImage, null, OnLoad);

        Twitch.DataContracts.Profile.WeaponNode pn = null;
        // unlocked means the profile weapon has an entry for this node, whatever that entry's
        // Unlocked flag says; the lower-area check below uses the flag instead.
        bool unlocked = pw != null && pw.Nodes.TryGetValue(node.Id, out pn);

        Name.text = node.Name;
        Description.text = node.Description;
        Description.WrapText(DescriptionWordWrap);
        SpecValues.text = string.Empty;
        SpecBadValues.text = string.Empty;

        List<string> bonuses = WeaponCalculator.GetWeaponNodeDisplayBonuses(node);
        foreach(string bonus in bonuses) {
          SpecValues.text += bonus + "\n";
        }

        SpecsLabel.text = bonuses.Count > 0 ? LocDataManager.GetString(LocStrings.Weapon_NodeTooltip_SpecsLabel) : string.Empty;
        XPValue.text = unlocked ? string.Empty : node.WXPCost.ToString();
        CoinValue.text = node.CoinCost.ToString();

        var midTransform = MidArea.transform;

        Transform specValuesTransform = SpecBadValues.transform;
        specValuesTransform.localPosition = new UnityEngine.Vector3(
            specValuesTransform.localPosition.x,
            SpecValues.transform.localPosition.y - SpecValues.height - 2f,
            specValuesTransform.localPosition.z);


        // Sums the three labels plus three 2-unit gaps, so label heights of 20, 40 and 0 give 66.
        float midHeight = SpecsLabel.height + SpecValues.height + SpecBadValues.height + (2f * 3);
        Transform lowerAreaTransform = LowerArea.transform;

        lowerAreaTransform.localPosition = new UnityEngine.Vector3(
          lowerAreaTransform.localPosition.x,
          midTransform.localPosition.y - midHeight -2f,
          lowerAreaTransform.localPosition.z);

        float lowerHeight = 0f;

        bool showLowerArea = pn == null || !pn.Unlocked;
        NGUITools.SetActive(LowerArea, showLowerArea);
        if(showLowerArea) {
          //2px Spacers included.
          NGUITools.SetActive(LockedText, data.Locked);
          NGUITools.SetActive(XpArea, !unlocked);
          float xpPosY = XpArea.transform.localPosition.y;
          CoinArea.transform.localPosition = new UnityEngine.Vector3(
            CoinArea.transform.localPosition.x,
            unlocked ? xpPosY : xpPosY - XPValue.height - 2f,
            CoinArea.transform.localPosition.z);

          LockedText.transform.localPosition = new UnityEngine.Vector3(
            LockedText.transform.localPosition.x,
            (unlocked ? xpPosY : xpPosY - XPValue.height - 2f) - CoinValue.height - 2f,
            LockedText.transform.localPosition.z);

          // Starts from -xpPosY, then adds each visible row with its 2-unit spacer and a 9-unit
          // bottom margin; with xpPosY -10, XP height 20, coin height 20 and not locked, this
          // gives 10 + 22 + 22 + 9 = 63.
          lowerHeight = -xpPosY;
          lowerHeight += unlocked ? 0f : XPValue.height + 2f;
          lowerHeight += CoinValue.height + 2f;
          lowerHeight += data.Locked ? LockedText.height + 2f : 0f;
          lowerHeight += 9f;
        }
        // The border height adds the border's own y, the mid area's depth, the mid and lower
        // heights, and 8; the lower height counts 0 when the lower area is hidden.
        float height = Border.cachedTransform.localPosition.y + (-midTransform.localPosition.y) + midHeight + lowerHeight + 8f;
        MathUtilities.SetLocalScale(Border.cachedTransform, float.NaN, height, float.NaN);
      }
    }
  }

  void OnLoad(WebTexture webTexture) {
    Image.mainTexture = webTexture.Image;
  }
}
