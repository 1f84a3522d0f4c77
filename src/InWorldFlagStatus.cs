/*
 * Builds and drives the capture-the-flag world markers: two flag overlays and two base overlays,
 * added as children of this object's UI_Element. LateUpdate waits until the session is CTF and has
 * a local player and both flags, then creates the overlays once. After that, each frame it mirrors
 * SessionUIRoot.AllowWorldUI into visibility and sets friendly or enemy from the local team. It
 * also copies each flag's state onto that team's flag and base overlays. If the map does not have
 * exactly two flag spawns, the whole object is deactivated instead.
 */
using UnityEngine;

public partial class InWorldFlagStatus : MonoBehaviour
{
	void Start()
	{
		uiElement = GetComponent<UI_Element>();
		gameSession = GameSession.Instance;
	}

	void LateUpdate()
	{
		if(initialized)
		{
			// Update visibility
			bool isVisible = uiElement.IsVisible;
			bool allowUI = SessionUIRoot.AllowWorldUI;
			if(isVisible != allowUI)
			{
				uiElement.IsVisible = allowUI;
			}

			// Update friendly/enemy overlays
			if(gameSession.LocalPlayer == null ||
				gameSession.LocalPlayer.Team == Twitch.TwitchTeams.BLUE)
			{
				// With no local player, or on the blue team, team A counts as friendly; any other
				// team sees team B as friendly.
				flagOverlayA.IsFriendly = baseOverlayA.IsFriendly = true;
				flagOverlayB.IsFriendly = baseOverlayB.IsFriendly = false;
			}
			else
			{
				flagOverlayA.IsFriendly = baseOverlayA.IsFriendly = false;
				flagOverlayB.IsFriendly = baseOverlayB.IsFriendly = true;
			}
			// The flag overlay and the base overlay of a team get the same state, so exactly one
			// of their base icons shows.
			flagOverlayA.FlagState = baseOverlayA.FlagState = gameSession.TeamAFlag.FlagState;
			flagOverlayB.FlagState = baseOverlayB.FlagState = gameSession.TeamBFlag.FlagState;
		}
		else
		{
			// Have to wait until initial circumstansces are right before we can create the overlays
			if(gameSession.GameType == Twitch.GameTypes.CTF &&
				gameSession.LocalPlayer != null &&
				gameSession.TeamAFlag != null && gameSession.TeamBFlag != null)
			{
				// Set before any setup step so this runs only once, even when the spawn check
				// below returns early.
				initialized = true;

				// Create flag overlays
				Object flagOverlayPrefab = ResourceBundle.Load("Prefabs/UI/GameSession/UIElement/Flag Status Overlay");
				GameObject uiObject = (GameObject) GameObject.Instantiate(flagOverlayPrefab);
				flagOverlayA = uiObject.GetComponent<InWorldFlagOverlay>();
				uiElement.AddChild(uiObject.GetComponent<UI_Element>());
				flagOverlayA.target = gameSession.TeamAFlag.transform;
				flagOverlayA.friendlyColor = gameSession.TeamAFlag.teamColorizer.UIColors.InWorldFriendlyColor;
				flagOverlayA.enemyColor = gameSession.TeamAFlag.teamColorizer.UIColors.InWorldEnemyColor;
				uiObject = (GameObject) GameObject.Instantiate(flagOverlayPrefab);
				flagOverlayB = uiObject.GetComponent<InWorldFlagOverlay>();
				uiElement.AddChild(uiObject.GetComponent<UI_Element>());
				flagOverlayB.target = gameSession.TeamBFlag.transform;
				flagOverlayB.friendlyColor = gameSession.TeamBFlag.teamColorizer.UIColors.InWorldFriendlyColor;
				flagOverlayB.enemyColor = gameSession.TeamBFlag.teamColorizer.UIColors.InWorldEnemyColor;

				Object[] flagSpawns = GameObject.FindObjectsOfType(typeof(SO_FlagSpawn));
				if(flagSpawns.Length != 2)
				{
					Debug.LogWarning("This CTF map does not have two flag bases (it has " + flagSpawns.Length
						+ "). The in-world flag status overlay will not work properly.");
					// An inactive object gets no LateUpdate, so the unassigned base overlays are
					// never used.
					gameObject.SetActiveRecursively(false);
					return;
				}

				// FindObjectsOfType returns objects in no defined order, so the team check below
				// decides which spawn becomes base A.
				SO_FlagSpawn flagSpawnA = (SO_FlagSpawn) flagSpawns[0];
				SO_FlagSpawn flagSpawnB = (SO_FlagSpawn) flagSpawns[1];

				// This is okay for now, because both of the spawns currently have the same color settings...
				bool spawnAIsBlue = (flagSpawnA.GetComponent<TeamColorizer>().Team == Twitch.TwitchTeams.BLUE);

				Object baseOverlayPrefab = ResourceBundle.Load("Prefabs/UI/GameSession/UIElement/Base Status Overlay");
				uiObject = (GameObject) GameObject.Instantiate(baseOverlayPrefab);
				baseOverlayA = uiObject.GetComponent<InWorldFlagBaseOverlay>();
				uiElement.AddChild(uiObject.GetComponent<UI_Element>());
				// Base A is placed on the blue spawn, which matches team A being friendly to blue
				// players above.
				baseOverlayA.target = ((spawnAIsBlue) ? flagSpawnA.transform : flagSpawnB.transform);
				baseOverlayA.friendlyColor = flagSpawnA.teamColorizer.UIColors.InWorldFriendlyColor;
				baseOverlayA.enemyColor = flagSpawnA.teamColorizer.UIColors.InWorldEnemyColor;
				uiObject = (GameObject) GameObject.Instantiate(baseOverlayPrefab);
				baseOverlayB = uiObject.GetComponent<InWorldFlagBaseOverlay>();
				uiElement.AddChild(uiObject.GetComponent<UI_Element>());
				baseOverlayB.target = ((spawnAIsBlue) ? flagSpawnB.transform : flagSpawnA.transform);
				baseOverlayB.friendlyColor = flagSpawnA.teamColorizer.UIColors.InWorldFriendlyColor;
				baseOverlayB.enemyColor = flagSpawnA.teamColorizer.UIColors.InWorldEnemyColor;
			}
		}
	}
}
