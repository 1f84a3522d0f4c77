using System.Runtime.CompilerServices;
using Twitch;
using UnityEngine;

public partial class Loadout
{
	public DetailsPanel DetailsPanel;
	public bool ReducedFunctionality;
	public Inventory Inventory;
	public LoadoutWeapons LoadoutWeapons;
	public LoadoutBodyParts LoadoutBodyParts;
	public LoadoutPwns LoadoutPwns;
	public LoadoutOverview LoadoutOverview;
	public LoadoutButton OverviewBtn;
	public LoadoutButton CharacterBtn;
	public LoadoutButton PwnsBtn;
	public LoadoutButton WeaponsBtn;
	public GameObject ButtonBar;
}
