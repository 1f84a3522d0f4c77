using System;
using UnityEngine;
using UnityEngine.Audio;

public partial class LocSoundPack
{
	/// <summary>
	/// Loading state is static and shared by every pack; one request slot means one tracked load at
	/// a time.
	/// </summary>
	public static AssetBundleRequest Async;
	/// <summary>
	/// Static: one reference shared by all LocSoundPack instances.
	/// </summary>
	public static LocSoundPack Instance;
	public static float LoadedPercentage;
	private static Action SuccessCallback;
	private static Action ProgressCallback;
	public AudioItem GameplayAudioItem;
	public AudioItem RoundInfoAudioItem;
	public LocalizedSound BackstabKill;
	public LocalizedSound EnemyTeamCapturesFlag;
	public LocalizedSound EnemyTeamDropsFlag;
	public LocalizedSound EnemyTeamFlagReturned;
	public LocalizedSound EnemyTeamLosesCP;
	public LocalizedSound EnemyTeamTakesCP;
	public LocalizedSound EnemyTeamTakesFlag;
	public LocalizedSound FriendlyTeamCapturesFlag;
	public LocalizedSound FriendlyTeamDropsFlag;
	public LocalizedSound FriendlyTeamFlagReturned;
	public LocalizedSound FriendlyTeamLosesCP;
	public LocalizedSound FriendlyTeamTakesCP;
	public LocalizedSound FriendlyTeamTakesFlag;
	public LocalizedSound HeadshotKill;
	public LocalizedSound HealthDiminshed;
	public LocalizedSound HealthReplenished;
	public LocalizedSound Kill;
	public LocalizedSound NutshotKill;
	public LocalizedSound PickupSuperWeapon;
	public LocalizedSound PwnCompleted;
	public LocalizedSound RewardReceived;
	public LocalizedSound RoundStart;
	public LocalizedSound ThrowGrenade;
	public LocalizedSound YouCapturedTheFlag;
	public LocalizedSound YouDroppedTheFlag;
	public LocalizedSound YouPickedUpTheFlag;
	public LocalizedSound YouReturnedTheFlag;
	public LocalizedSound[] KillStreaks;

	public partial class LocalizedSound
	{
		/// <summary>
		/// Each sound keeps two separate clip pools, regular and flavor, and each pool may hold
		/// several clips.
		/// </summary>
		public AudioClip[] RegularAudioClips;
		public AudioClip[] FlavorAudioClips;
	}
}
