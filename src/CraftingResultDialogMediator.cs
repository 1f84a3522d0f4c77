/*
 * Mediator with no members, so all its behavior comes from its base class.
 */
using strange.extensions.mediation.impl;

public class CraftingResultDialogMediator : Mediator
{
}
