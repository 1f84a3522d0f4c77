using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals;
using System.Collections.Generic;
using System.Reflection;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ZALDATEC;
using Xunit;

public class OfflineTests
{
	[Fact]
	public void GunRangeFromTheNavBarStartsTheOfflineSessionWithTheLocalPlayer()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			game.Send("click NavBar(Clone)/Buttons/GunRange");
			game.Send("wait 10");
			game.Send("click SimpleDialog(Clone)/OkButton");
			Assert.True(game.WaitFor("OfflineGameSession: Level Loaded, Joining Session"), game.Output);
			Assert.True(game.DumpUntil("LocalPlayer(Clone) [LocalPlayer]"), game.Output);
		});
	}

	// PLAY, the single-player dialog (Exploration), then the mode and the map.
	static void PlaySinglePlayer(GameProcess game, string mode, string map)
	{
		game.OpenModeSelection();
		game.Send("click GameModeSelection(Clone)/Panel/Exploration");
		Assert.True(game.DumpUntil("SPModeDialog(Clone) [SPModeDialog]"), game.Output);
		game.Send("click SPModeDialog(Clone)/Modes/" + mode);
		game.Send("click SPModeDialog(Clone)/Maps/" + map);
		game.Send("click SPModeDialog(Clone)/Play");
	}

	// On one of the maps the dialog offers beyond the first four of the game data.
	[Fact]
	public void SinglePlayerAgainstBotsOnAnAddedMapFromTheModeSelectionStartsTheAiSession()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			PlaySinglePlayer(game, "Annihilator", "Courtyard");
			Assert.True(game.WaitFor("AiGameSession: Loading Level courtyard"), game.Output);
			// The level's "_AI" object is not there while it loads; the session still joins once the load is done.
			Assert.True(game.WaitFor("AiGameSession: Level Loaded, Joining Session"), game.Output);
		});
	}

	[Fact]
	public void TowerDefenseFromTheModeSelectionStartsTheTowerDefenseSession()
	{
		GameProcess.OnTheMainMenu(GameProcess.Veteran, game =>
		{
			PlaySinglePlayer(game, "TD", "Graveyard");
			Assert.True(game.WaitFor("TdAiGameSession: Loading Level Graveyard"), game.Output);
			// The level's "_AI" object is not there while it loads; the session still joins once the load is done.
			Assert.True(game.WaitFor("AiGameSession: Level Loaded, Joining Session"), game.Output);
		});
	}

	[Fact]
	public void TheEditorSessionOnALevelHasTheDefaultLoadoutThrowsAGrenadeAndOpensItsPauseScreen()
	{
		// Any scene but the start's begins the editor session, signed in as the default account.
		using var game = new GameProcess(null, null, "--scene", "Graveyard");
		Assert.True(game.DumpUntil("weap-grenade [WeaponScript]"), game.Output);
		// The HUD shows the player's full health, which the LocalPlayer view gives it.
		game.Seen("dump Health/HealthText", "HealthText \\[TextMeshProUGUI \"100\"\\]");
		game.Send("key E");
		game.Seen("dump FragGrenade(Clone)", "^FragGrenade\\(Clone\\) \\[ProjectileImposter\\] \\[OfflineSessionGrenade\\]");
		game.Send("key Escape");
		game.Seen("dump PauseScreen(Clone)/Center", "PauseText \\[TextMesh \"Paused\"\\][\\s\\S]*ResumeButton \\[UIButton\\] \\[BoxCollider\\] \\[UIEventListener\\]");
		game.Send("wait 20");
		game.Send("click PauseScreen(Clone)/Center/ResumeButton");
		game.Seen("dump PauseScreen(Clone)", "^PauseScreen\\(Clone\\) \\(inactive\\)");
	}

	// The round states that the bots' scene manager (AISceneManager) publishes: a countdown, then after the round two
	// Ending states, the round's end and the buffer after it, which leaves for the main menu. Its scene is not written.
	[Fact]
	public void TheBotRoundsSecondEndingStateLeavesForTheMainMenu()
	{
		var session = new AiGameSession { GoToGameStateSignal = new GoToGameStateSignal(), GameplayState = GameplayStates.EndOfRound };
		IGameStateData next = null;
		session.GoToGameStateSignal.AddListener(data => next = data);
		session.AiSetGameRoundState(new RoundState { NewState = RoundState.StateEnum.Ending, StateDuration = 20f, SecondsRemaining = 20f });
		Assert.True(session.Quitting);
		Assert.IsType<GameStateMainMenuData>(next);
	}

	[Fact]
	public void TheTowerDefenseSessionTakesTheCountdownStateAndClearsTheScores()
	{
		var session = new TdAiGameSession { ScoreboardData = new ScoreboardData { TeamAScore = 3 } };
		session.AiSetGameRoundState(new RoundState { NewState = RoundState.StateEnum.Countdown, StateDuration = 20f, SecondsRemaining = 20f });
		Assert.Equal(0, session.ScoreboardData.TeamAScore);
	}

	// The end zone (Ai_TdEndZone) publishes GameOver when the bots have taken the base, and again after the end screen's
	// time, which leaves for the main menu.
	[Fact]
	public void TheTowerDefenseSessionsSecondGameOverStateLeavesForTheMainMenu()
	{
		var session = new TdAiGameSession { GoToGameStateSignal = new GoToGameStateSignal(), GameplayState = GameplayStates.EndOfRound };
		IGameStateData next = null;
		session.GoToGameStateSignal.AddListener(data => next = data);
		session.AiSetGameRoundState(new RoundState { NewState = RoundState.StateEnum.GameOver, StateDuration = 30f, SecondsRemaining = 30f });
		Assert.IsType<GameStateMainMenuData>(next);
	}

	// The tower-defense spawner is a scene object (the session stops before it): its wave data and end zone, read as it reads them.
	[Fact]
	public void TheTowerDefenseSpawnerReadsTheWavesOfEachTowerDefenseMapAndPlacesTheEndZone()
	{
		var spawner = new GameObject("TDSpawner").AddComponent<AiTdSessionSpawner>();
		MethodInfo readSpawnerData = typeof(AiTdSessionSpawner).GetMethod("ReadSpawnerData", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (string map in new[] { "Graveyard", "DirtyRiver" })
		{
			readSpawnerData.Invoke(spawner, new object[] { map + "TD" });
			spawner.waveList = spawner.RawData.Waves;
			Assert.NotEmpty(spawner.waveList);
			for (int wave = 0; wave < spawner.GetMaxWaves; wave++) Assert.True(spawner.GetTotalBots(wave) > 0, map + " wave " + wave);
		}
		spawner.playerSpawnPoint = new GameObject("PlayerSpawn").AddComponent<SO_PlayerSpawn>();
		spawner.AddTdEndZone();
		Assert.True(UnityEngine.Object.FindObjectOfType<Ai_TdEndZone>().HP > 0);
	}

	// The gun range's manager is a scene object (the session stops before it): its view, as the manager loads it.
	[Fact]
	public void TheGunRangeViewFindsItsPanelsAndShowsTheRecentShots()
	{
		var view = ((GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GunRangeUI"))).GetComponent<UI_GunRange>();
		Assert.Equal(4, view.MaxScores);
		// Before its first toggle the target is small: half the rows show.
		view.SetScores(new List<string> { "Head 50", "Body 25", "Legs 20" }, false);
		Assert.Equal("Body 25", view.RecentShotFields[1].Text);
		Assert.False(view.RecentShotFields[2].enabled);
		view.UnlimitedAmmo = true;
		Assert.True(view.UnlimitedAmmoHighlight.enabled);
	}

	// The gameplay tutorial's manager and steps are scene objects (the tutorial stops before them): its view, as the manager loads it.
	[Fact]
	public void TheGameplayTutorialViewFindsItsDisplaysAndShowsTheTargetsHitAndTheHealth()
	{
		var view = ((GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/GameSession/GameplayTutorialUI"))).GetComponent<GameplayTutorialUI>();
		view.SetTargetsVisibility(true);
		view.SetTargesHit(2);
		Assert.Equal(view.TargetsDisplay.HitColor, view.TargetsDisplay.Targets[1].color);
		Assert.NotEqual(view.TargetsDisplay.HitColor, view.TargetsDisplay.Targets[2].color);
		view.SetHealthVisibility(true);
		view.SetHealth(40);
		Assert.Equal("40", view.HealthDisplay.HealthField.text);
		view.SetKeyInstructionVisibility(GameplayTutorialKeyInstructionType.None, true);
		Assert.True(view.KeyDisplays[GameplayTutorialKeyInstructionType.None].gameObject.activeSelf);
	}
}
