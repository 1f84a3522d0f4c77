using UnityEngine;

/// <summary>
/// Presence bar view; its behaviour is handled in PresenceBarMediator.
/// </summary>
public class PresenceBar : Navigable {
  public PresenceBar() {}
}
