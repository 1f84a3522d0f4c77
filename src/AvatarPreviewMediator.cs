/*
 * A StrangeIoC Mediator subclass whose only member is an empty constructor.
 */
using strange.extensions.mediation.impl;

public class AvatarPreviewMediator : Mediator
{
  public AvatarPreviewMediator()
  {
  }
}
