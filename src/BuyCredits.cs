/*
 * A Navigable subclass whose only member is an empty constructor.
 */
using UnityEngine;

public class BuyCredits : Navigable
{
  public BuyCredits()
  {
  }
}
