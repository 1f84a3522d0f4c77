/*
 * Gives the view a parameterless constructor with no body.
 */
using UnityEngine;

public partial class PresenceBar : Navigable {
  public PresenceBar() {}
}
