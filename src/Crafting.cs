/*
 * A Navigable subclass holding public references to a CraftingMachine, result dialog and
 * Inventory.
 */
using UnityEngine;

public class Crafting : Navigable
{
  public CraftingMachine CraftingMachine;
  public CraftingResultDialog Dialog;
  public Inventory Inventory;

  public Crafting()
  {
  }
}
