/*
 * A Navigable subclass with an empty constructor and an empty Initialize method.
 */
using UnityEngine;

public class AvatarPreview : Navigable
{
  public AvatarPreview()
  {
  }

  public void Initialize() { }
}
