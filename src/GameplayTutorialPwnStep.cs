/*
 * Key-instruction step whose trigger starts a pwn. It hides the instructions and plays the active
 * loadout pwn on the local player. When the pwn's duration ends it grants the tutorial drop, and
 * two seconds after that it completes. In an editor session a one-second on-screen label stands in
 * for the pwn. Both deadlines use -1 for unset, and Update polls them.
 */
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToLocalPlayer;
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Steps/Pwn")]
public partial class GameplayTutorialPwnStep : GameplayTutorialKeyInstructionStep
{
	private float stepCompletedAt;
	private float pwnCompletedAt;

	public GameplayTutorialPwnStep()
	{
		stepCompletedAt = -1;
		pwnCompletedAt = -1;
	}

	protected override void OnTrigger(GameplayTutorialTrigger trigger)
	{
		GameplayTutorialManager.Instance.UI.SetKeyInstructionVisibility(
			this.InstructionType, false);

		GameplayTutorialManager.Instance.UI.HideTextInstruction();

		// Determine when the pwn completes.
		isEditorSession = GameSession.Instance is EditorGameSession;
		if (isEditorSession)
		{
			pwnCompletedAt = Time.time + 1f;
		}
		else
		{
			PwnDefinition pwnDef = GlobalGameData.Data.PwnsByID[ProfileManager.Profile.PWNs.Loadout.ActivePwn];
			pwnCompletedAt = Time.time + pwnDef.Duration;
		}

		// For example, a trigger at time 10 with a 3-second pwn gives the reward after 13 and
		// completes the step after 15.
		stepCompletedAt = pwnCompletedAt + 2f;

		if (isEditorSession)
			return;

		// The player cannot abort the pwn once it has started.
		LocalPlayer.Instance.ThirdPersonViewer.CanAbortPwn = false;

		PwnDefinition pwn = GlobalGameData.Data.PwnsByID[ProfileManager.Profile.PWNs.Loadout.ActivePwn];
		var targets = new List<int>() { 9999 };
		var playPwnAction = new PlayPwn(pwn.Id, pwn.Duration, targets);
		var action = new UpdateLocalPlayerActions();
		action.Actions.Add(playPwnAction);
		LocalPlayer.Instance.ProcessUpdateLocalPlayerActions(action);
	}

	/// <summary>
	/// Grants one tutorial drop through the award UI, then resets pwnCompletedAt so Update grants
	/// it only once.
	/// </summary>
	private void GiveReward()
	{
		// Give the user a drop.
		AwardData awardData = new AwardData(
			GameplayAwardCodes.Tutorial, 0, 0, 0);
		awardData.LootPackage.AddItem(GameplayTutorialManager.Instance.PwnDropItemId, 1);

		SessionUIRoot.Instance.OnEventAwardRecieved(awardData);

		// Clear the pwn reward.
		pwnCompletedAt = -1f;
	}

	private void OnGUI()
	{
		if (!this.isEditorSession)
			return; // Hide the fake PWN UI.

		// The label shows only until the fake pwn's deadline, which GiveReward also clears.
		if (pwnCompletedAt < 0 ||
			Time.time > pwnCompletedAt)
		{
			return;
		}

		GUI.color = MaterialUtilities.GetAlphadVersion(Color.white, 0.2f +
			0.8f * Mathf.Abs(Mathf.Sin(3f * Time.time)));

		GUIStyle pwnStyle = new GUIStyle();
		pwnStyle.fontSize = 72;
		pwnStyle.fontStyle = FontStyle.Bold;
		pwnStyle.alignment = TextAnchor.MiddleCenter;
		pwnStyle.normal.textColor = Color.white;

		GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height),
			"Fake PWNing!", pwnStyle);
	}

	private void Update()
	{
		if (pwnCompletedAt > -1 &&
			Time.time > pwnCompletedAt)
		{
			GiveReward();
		}

		if (stepCompletedAt > -1 &&
			Time.time > stepCompletedAt)
		{
			// stepCompletedAt is never reset, but StepCompleted disables the step, which stops
			// Update.
			StepCompleted();
		}
	}
}
