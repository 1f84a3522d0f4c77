/*
 * Creates each kind of tooltip from its prefab under this layer's transform on first access, then
 * keeps returning the cached instance while its field is non-null.
 */
using UnityEngine;

public partial class TooltipLayer : Navigable {
  public TooltipLayer() {}

  public TextTooltip TextTooltip {
    get {
      // Unity's overloaded null test also treats a destroyed tooltip as null, so a destroyed
      // tooltip is created again.
      if(textTooltip == null) {
        textTooltip = GameObjectUtilities.CreatePrefab<TextTooltip>("Prefabs/UI/Tooltip/TextTooltip", transform);
      }

      return textTooltip;
    }
  }

  public WeaponModTooltip ModTooltip {
    get {
      if(modTooltip == null) {
        modTooltip = GameObjectUtilities.CreatePrefab<WeaponModTooltip>("Prefabs/UI/Tooltip/WeaponModTooltip", transform);
      }

      return modTooltip;
    }
  }

  public WeaponTooltip WeaponTooltip {
    get {
      if(weaponTooltip == null) {
        weaponTooltip = GameObjectUtilities.CreatePrefab<WeaponTooltip>("Prefabs/UI/Tooltip/WeaponTooltip", transform);
      }

      return weaponTooltip;
    }
  }

  public WeaponLevelTooltip WeaponLevelTooltip {
    get {
      if(weaponLevelTooltip == null) {
        weaponLevelTooltip = GameObjectUtilities.CreatePrefab<WeaponLevelTooltip>("Prefabs/UI/Tooltip/WeaponNodeTooltip", transform);
      }

      return weaponLevelTooltip;
    }
  }
}
