/*
 * Singleton that runs the tutorial as a chain of steps. The session-start signal begins FirstStep,
 * and each step reports through StepCompleted, which advances to NextStep. At the end of the chain
 * it builds a loot package and shows the end-of-round screen. Start creates the tutorial UI that
 * the steps reach through Instance.UI, and dialogs are sent out through PopupSignal.
 */
using strange.extensions.mediation.impl;
using IxroNix;
using Twitch;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Tutorial Manager")]
public partial class GameplayTutorialManager : View
{
	public string PwnDropItemId
	{
		get { return GlobalGameData.Data.GameSettings.CraftingTutorialPartAId; }
	}

	[PostConstruct]
	public void PostConstruct()
	{
		GameSessionStartedSignal.AddListener(OnGameSessionStarted);
	}

	[Deconstruct]
	void OnDestroy()
	{
		GameSessionStartedSignal.RemoveListener(OnGameSessionStarted);
	}

	protected override void Awake()
	{
		base.Awake();

		Instance = this;
	}

	protected override void Start()
	{
		base.Start();

		// Create UI.
		GameObject go = (GameObject)GameObject.Instantiate(
			ResourceBundle.Load("Prefabs/UI/GameSession/GameplayTutorialUI"));
		go.AttachToParent(UIManager.Instance.HUDContainer);
		UI = go.GetComponent<GameplayTutorialUI>();

		// Destroy main menu view if it's there.
		MainMenuContextView view = (MainMenuContextView)FindObjectOfType(typeof(MainMenuContextView));
		if (view != null)
			Destroy(view.gameObject);
	}

	public void OnGameSessionStarted(GameTypes gameType)
	{
		CurrentStep = FirstStep;

		// Begin the first step.
		CurrentStep.BeginStep();

		// Removed after the first session start, so later signals do not restart the chain.
		GameSessionStartedSignal.RemoveListener(OnGameSessionStarted);
	}

	public void StepCompleted(GameplayTutorialStep step)
	{
		// Drops reports from any step that is not current, such as a trigger firing after its step
		// already finished.
		if (Instance == null || step != CurrentStep)
			return;

		if (step.NextStep == null)
		{
			FinishedTutorial();
		}
		else
		{
			// CurrentStep is set before BeginStep so reports from the new step pass the
			// current-step check.
			LastStep = step;

			CurrentStep = step.NextStep;

			CurrentStep.BeginStep();

			if (!step.SupressSuccessMessage)
				UI.ShowSuccess();
		}
	}

	private void FinishedTutorial()
	{
		// Generate loot.
		Twitch.DataContracts.LootPackage loot = new Twitch.DataContracts.LootPackage();

		// The loot carries the profile's current currency totals.
		loot.Coins = ProfileManager.Profile.Currency.Coins;
		loot.OXP = ProfileManager.Profile.Currency.OXP;
		loot.GXP = ProfileManager.Profile.Currency.GXP;

		AddWeaponXP(loot, ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
		AddWeaponXP(loot, ProfileManager.Profile.Weapons.Loadout.SecondaryWeaponID);
		AddWeaponXP(loot, ProfileManager.Profile.Weapons.Loadout.MeleeWeaponID);
		AddWeaponXP(loot, ProfileManager.Profile.Weapons.Loadout.GrenadeWeaponID);

		// add reward item
		loot.AddItem(this.PwnDropItemId, 1);

		// Game ended normally.
		GameSession.Instance.GameplayState = GameplayStates.EndOfRound;

		// The end screen shows the loot; its exit button quits the session.
		PrefabSingletonBehaviour<SessionUIRoot>.Instance.SetState(SessionUIStates.ENDOFROUND);
		UIManager.Instance.HUDContainer.GetComponentInChildren<EndOfRoundScreen>(true).FinishedTutorial(loot);
	}

	private void AddWeaponXP(Twitch.DataContracts.LootPackage loot, string id)
	{
		// Adds the weapon's total XP from the profile under its ID.
		loot.AddWeaponXP(id, ProfileManager.Profile.Weapons.ByID[id].XP);
	}

	public void LeavingSession()
	{
		// Quitting out, it is done.
		PlayerPrefsTG.SetBool("NeedsGameplayTutorial", false);
		// The flag is cleared both in local prefs and on the profile.
		ProfileManager.SetProfileFlag("NeedsGameplayTutorial", false);

		// Hide UI.
		PopupSignal.Dispatch(new UITutorialDialogData(), false);
	}

	public void OpenDialog(UITutorialDialogData data)
	{
		PopupSignal.Dispatch(data, true);
	}

	public static bool Enabled
	{
		get { return Instance != null && Instance.enabled; }
	}

	public static bool IsBlockingMouseInput
	{
		// False while no step is current, for example before the session starts.
		get
		{
			return
				Instance != null &&
				Instance.CurrentStep != null &&
				Instance.CurrentStep.BlockMouseInput;
		}
	}
}
