/*
 * Holds the navigation type and anchor direction for a navigable view.
 */
using UnityEngine;

public class Navigable : BaseView
{
	public NavigableType NavType;
	public AnchorDirection AnchorDirection;
}
