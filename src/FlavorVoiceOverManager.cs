/*
 * Holds static arrays that sort `FlavorVoiceOvers` values into groups: individual events, kill
 * streaks, team calls and tactical calls. The nested serializable class has no members.
 */
using System;
using Photon;
using UnityEngine;

public class FlavorVoiceOverManager : MonoBehaviour
{
	/// <summary>
	/// Includes all nine kill-streak values, so `KillStreaks` is a subset of this array.
	/// </summary>
	public static FlavorVoiceOvers[] Individual = new FlavorVoiceOvers[]
	{
		FlavorVoiceOvers.GameStart,
		FlavorVoiceOvers.MeleeKill,
		FlavorVoiceOvers.Kill,
		FlavorVoiceOvers.ThrowingGrenade,
		FlavorVoiceOvers.PickupSuperWeapon,
		FlavorVoiceOvers.PwnCompleted,
		FlavorVoiceOvers.HealthDiminished,
		FlavorVoiceOvers.HealthReplenished,
		FlavorVoiceOvers.Headshot,
		FlavorVoiceOvers.Nutshot,
		FlavorVoiceOvers.Backstab,
		FlavorVoiceOvers.KillStreak2,
		FlavorVoiceOvers.KillStreak3,
		FlavorVoiceOvers.KillStreak4,
		FlavorVoiceOvers.KillStreak5,
		FlavorVoiceOvers.KillStreak6,
		FlavorVoiceOvers.KillStreak7,
		FlavorVoiceOvers.KillStreak8,
		FlavorVoiceOvers.KillStreak9,
		FlavorVoiceOvers.KillStreak10
	};

	public static FlavorVoiceOvers[] KillStreaks = new FlavorVoiceOvers[]
	{
		FlavorVoiceOvers.KillStreak2,
		FlavorVoiceOvers.KillStreak3,
		FlavorVoiceOvers.KillStreak4,
		FlavorVoiceOvers.KillStreak5,
		FlavorVoiceOvers.KillStreak6,
		FlavorVoiceOvers.KillStreak7,
		FlavorVoiceOvers.KillStreak8,
		FlavorVoiceOvers.KillStreak9,
		FlavorVoiceOvers.KillStreak10
	};

	/// <summary>
	/// None of these values appears in `Individual` or `Tactics`.
	/// </summary>
	public static FlavorVoiceOvers[] Team = new FlavorVoiceOvers[]
	{
		FlavorVoiceOvers.PointCaptureBegan,
		FlavorVoiceOvers.PointCaptured,
		FlavorVoiceOvers.TerminatorChanged,
		FlavorVoiceOvers.WeaponReload,
		FlavorVoiceOvers.ItemRefreshed,
		FlavorVoiceOvers.EnemySpotted,
		FlavorVoiceOvers.Attack,
		FlavorVoiceOvers.FallBack,
		FlavorVoiceOvers.WaitForOrders,
		FlavorVoiceOvers.AttackFromFront
	};

	/// <summary>
	/// Five acknowledgement and request calls, none shared with the other arrays.
	/// </summary>
	public static FlavorVoiceOvers[] Tactics = new FlavorVoiceOvers[]
	{
		FlavorVoiceOvers.Acknowledged,
		FlavorVoiceOvers.Negative,
		FlavorVoiceOvers.CoverMe,
		FlavorVoiceOvers.FollowMe,
		FlavorVoiceOvers.HelpNeeded
	};

	[Serializable]
	public class FlavorVoiceOverSoundsClass
	{
	}
}
